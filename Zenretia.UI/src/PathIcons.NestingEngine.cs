using System.Windows.Media;

namespace Zenretia.UI;

public static partial class PathIcons
{
    public static ImageSource NestingEngineImage =>
        CadImageCache228 ??= LoadMaterialIconImage(MaterialIconType.AutoFix);

    public static ImageSource SwarmNestingImage =>
        CadImageCache229 ??= LoadMaterialIconImage(MaterialIconType.AutoFix);
}
