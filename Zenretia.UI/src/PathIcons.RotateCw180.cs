using System.Windows.Media;

namespace Zenretia.UI
{
	public static partial class PathIcons
	{
		public static ImageSource RotateCW180Image
		{
			get
			{
				ImageSource image = CadImageCache205;
				if (image == null)
				{
					image = IconFactory.BuildIcon(StringDecoder.Decrypt("Icons/PathIcons/RotateCW180.png", 60075), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
					CadImageCache205 = image;
				}
				return image;
			}
		}
	}
}
