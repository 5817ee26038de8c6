using System.Windows.Media;
namespace Zenretia.UI;

public static partial class PathIcons
{
    public static ImageSource ZoomOutImage =>
        CadImageCache034 ??= IconFactory.BuildIcon(StringDecoder.GetString("", 58715), EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10));

    public static ImageSource ZoomRealSizeImage =>
        CadImageCache035 ??= IconFactory.BuildIcon(StringDecoder.GetString("", 61701), EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10));

    public static ImageSource PieceBoxImage =>
        CadImageCache036 ??= IconFactory.BuildIcon(StringDecoder.GetString("", 63695), EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10));

    public static ImageSource StatusIconImage =>
        CadImageCache037 ??= IconFactory.BuildIcon(StringDecoder.GetString("", 62764), EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10));

    public static ImageSource ArrowRightBoxImage =>
        CadImageCache038 ??= IconFactory.BuildIcon(StringDecoder.GetString("", 59557), EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10));

    public static ImageSource CursorImage =>
        CadImageCache039 ??= IconFactory.BuildIcon(StringDecoder.GetString("", 59771), EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10));

    public static ImageSource StatusMeasureImage =>
        CadImageCache040 ??= IconFactory.BuildIcon(StringDecoder.GetString("", 59507), EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10));
}
