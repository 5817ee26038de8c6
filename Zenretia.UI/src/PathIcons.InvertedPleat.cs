using System.Diagnostics.CodeAnalysis;
using System.Windows.Media;

namespace Zenretia.UI;

public static partial class PathIcons
{
    public static ImageSource InvertedPleatImage =>
        CadImageCache106 ??= IconFactory.BuildIcon(StringDecoder.GetString("皑鼏陪藆艰", 8000), isHighContrast: false, 16, 8);
}
