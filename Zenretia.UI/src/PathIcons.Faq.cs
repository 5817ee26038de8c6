using System.Windows.Media;

#nullable enable

namespace Zenretia.UI
{
	public static partial class PathIcons
	{
		/// <summary>
		/// Frequently Asked Questions
		/// </summary>
		public static ImageSource FAQImage => CadImageCache186 ??= IconFactory.BuildIcon(StringDecoder.GetString("", 62684), EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10));
	}
}
