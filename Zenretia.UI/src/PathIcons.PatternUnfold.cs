using System.Windows.Media;

namespace Zenretia.UI;

public static partial class PathIcons
{
	public static ImageSource PatternUnfoldImage
	{
		get
		{
			ImageSource val = CadImageCache111;
			if (val == null)
			{
				val = IconFactory.BuildIcon(StringDecoder.Decrypt("", 63113), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
				CadImageCache111 = val;
			}
			return val;
		}
	}
}
