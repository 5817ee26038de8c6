namespace Zenretia.UI;

using System.Windows.Media;

public static partial class PathIcons
{
    public static ImageSource LengthGradingImage
    {
        get
        {
            ImageSource image = CadImageCache147;
            if (image == null)
            {
                image = IconFactory.BuildIcon(StringDecoder.Decrypt("", 59173), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
                CadImageCache147 = image;
            }
            return image;
        }
    }

    public static ImageSource RatioGradingImage
    {
        get
        {
            ImageSource image = CadImageCache148;
            if (image == null)
            {
                image = IconFactory.BuildIcon(StringDecoder.Decrypt("", 62645), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
                CadImageCache148 = image;
            }
            return image;
        }
    }

    public static ImageSource ExtendGradingImage
    {
        get
        {
            ImageSource image = CadImageCache149;
            if (image == null)
            {
                image = IconFactory.BuildIcon(StringDecoder.Decrypt("", 63392), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
                CadImageCache149 = image;
            }
            return image;
        }
    }
}
