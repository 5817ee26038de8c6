using System.Windows.Media;

namespace Zenretia.UI;

public static partial class PathIcons
{
    public static ImageSource CurveRulerImage => CadImageCache074 ??= IconFactory.BuildIcon(PathIconResources.CurveRuler, true, 18, 18);

    public static ImageSource ParallelImage => CadImageCache075 ??= IconFactory.BuildIcon(PathIconResources.Parallel, true, 18, 18);
}
