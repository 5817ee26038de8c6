using System.Windows.Media;

namespace Zenretia.UI;

public static partial class PathIcons
{
    public static ImageSource PhotoDigitizeImage
    {
        get
        {
            ImageSource image = CadImageCache014;
            if (image == null)
            {
                image = IconFactory.BuildIcon(Sr.PathIconDrawingImage_PhotoDigitize, EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10));
                CadImageCache014 = image;
            }
            return image;
        }
    }
}
