/*
 * Provides three WPF icon images, each built once by IconFactory.BuildIcon from a glyph string, a
 * flag and two sizes read from EmbeddedArrayLoader, then kept in its own static cache field.
 */
using System.Windows.Media;

namespace Zenretia.UI
{
	public static partial class PathIcons
	{
		public static ImageSource Rotate90Image
		{
			get
			{
				// The ??= builds the icon only while the cache field is null, so later reads
				// return the same instance and ignore any later loader values.
				return CadImageCache329 ??= IconFactory.BuildIcon("\uEE93", EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10));
			}
		}
		public static ImageSource Rotate180Image
		{
			get
			{
				return CadImageCache330 ??= IconFactory.BuildIcon("\uE442", EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10));
			}
		}
		public static ImageSource QuantityImage
		{
			get
			{
				return CadImageCache331 ??= IconFactory.BuildIcon("\uEEBF", EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10));
			}
		}
	}
}
