using System.Windows.Media;

namespace Zenretia.UI;

public static partial class PathIcons
{
    public static ImageSource MoveRightImage
    {
        get
        {
            ImageSource image = CadImageCache292;
            if (image is null)
            {
                image = IconFactory.BuildIcon(StringDecoder.Decrypt("", 62999), EmbeddedArrayLoader.GetIntValue(0) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
                CadImageCache292 = image;
            }

            return image;
        }
    }
}
