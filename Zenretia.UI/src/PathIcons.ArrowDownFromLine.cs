using System.Windows.Media;

namespace Zenretia.UI;

public static partial class PathIcons
{
	public static ImageSource ArrowDownFromLineImage
	{
		get
		{
			ImageSource imageSource = CadImageCache318;
			if (!(imageSource != null))
			{
				imageSource = (CadImageCache318 = IconFactory.BuildIcon(StringDecoder.Decrypt("", 58975), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10)));
			}
			return imageSource;
		}
	}
}
