using System.Windows.Media;

namespace Zenretia.UI;

public static partial class PathIcons
{
    public static ImageSource LockOpenImage
    {
        get
        {
            ImageSource imageSource = CadImageCache312;
            if (imageSource == null)
            {
                imageSource = IconFactory.BuildIcon(StringDecoder.Decrypt("", 60023), EmbeddedArrayLoader.GetIntValue(0) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
                CadImageCache312 = imageSource;
            }
            return imageSource;
        }
    }
}
