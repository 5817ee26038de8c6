using System.Windows.Media;

namespace Zenretia.UI;

public static partial class PathIcons
{
	public static ImageSource ChangeLineTypeImage
	{
		get
		{
			ImageSource image = CadImageCache076;
			if (image == null)
			{
				image = IconFactory.BuildIcon(StringDecoder.Decrypt("", 63389), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
				CadImageCache076 = image;
			}
			return image;
		}
	}
}
