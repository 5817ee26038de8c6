using System.Windows.Media;

namespace Zenretia.UI;

public static partial class PathIcons
{
    public static ImageSource SeparatorHorizontalImage
    {
        get
        {
            ImageSource down = CadImageCache283;
            if (down == null)
            {
                down = IconFactory.BuildIcon(StringDecoder.Decrypt("", 62707), EmbeddedArrayLoader.GetIntValue(0) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
                CadImageCache283 = down;
            }
            return down;
        }
    }
}
