using System.Windows.Media;

namespace Zenretia.UI;

public static partial class PathIcons
{
    public static ImageSource? LineLengthRatioAdjustImage =>
        CadImageCache087 ??= IconFactory.BuildIcon(
            "pack://application:,,,/Zenretia.UI;component/resources/images/tools/path_length_ratio_adjust.png",
            EmbeddedArrayLoader.GetFlag(1) != 0,
            EmbeddedArrayLoader.GetSize(9),
            EmbeddedArrayLoader.GetSize(10));

    public static ImageSource? CurveSimplifyImage =>
        CadImageCache088 ??= IconFactory.BuildIcon(
            "pack://application:,,,/Zenretia.UI;component/resources/images/tools/path_fitting.png",
            EmbeddedArrayLoader.GetFlag(1) != 0,
            EmbeddedArrayLoader.GetSize(9),
            EmbeddedArrayLoader.GetSize(10));
}
