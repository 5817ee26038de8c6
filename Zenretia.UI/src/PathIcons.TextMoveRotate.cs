using System.Windows.Media;

namespace Zenretia.UI;

public static partial class PathIcons
{
    public static ImageSource PointConvertImage
    {
        get
        {
            var source = CadImageCache077;
            if (null == source)
            {
                var imageSource2 = IconFactory.BuildIcon(StringDecoder.Decrypt("zenretia;component/path/icons/convert.png", 61291), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
                CadImageCache077 = imageSource2;
                source = imageSource2;
            }

            return source;
        }
    }

    public static ImageSource TextImage
    {
        get
        {
            var source = CadImageCache078;
            if (null == source)
            {
                var imageSource2 = IconFactory.BuildIcon(StringDecoder.Decrypt("zenretia;component/path/icons/text.png", 59939), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
                CadImageCache078 = imageSource2;
                source = imageSource2;
            }

            return source;
        }
    }

    public static ImageSource SymbolImage
    {
        get
        {
            var source = CadImageCache079;
            if (null == source)
            {
                var imageSource2 = IconFactory.BuildIcon(StringDecoder.Decrypt("zenretia;component/path/icons/symbol.png", 58913), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
                CadImageCache079 = imageSource2;
                source = imageSource2;
            }

            return source;
        }
    }

    public static ImageSource MoveImage
    {
        get
        {
            var source = CadImageCache080;
            if (null == source)
            {
                var imageSource2 = IconFactory.BuildIcon(StringDecoder.Decrypt("zenretia;component/path/icons/move.png", 58119), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
                CadImageCache080 = imageSource2;
                source = imageSource2;
            }

            return source;
        }
    }

    public static ImageSource RotateImage
    {
        get
        {
            var source = CadImageCache081;
            if (null == source)
            {
                var imageSource2 = IconFactory.BuildIcon(StringDecoder.Decrypt("zenretia;component/path/icons/rotate.png", 63331), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
                CadImageCache081 = imageSource2;
                source = imageSource2;
            }

            return source;
        }
    }
}
