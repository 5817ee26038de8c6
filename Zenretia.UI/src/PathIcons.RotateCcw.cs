using System.Diagnostics.CodeAnalysis;
using System.Windows.Media;
using Zenretia.SystemEx.Query;

namespace Zenretia.UI;

public static partial class PathIcons
{
    /// <summary>
    /// Gets a rotate-ccw image.
    /// </summary>
    public static ImageSource RotateCcwImage => field ??=
        EncodedIcon.Create(EncodedIcon.Decode(RedirectResource.IconRotateCcw), pathColor: UI.IconFillColor, pathOutlineColor: UI.EnumIconBorderColor, size: EnumIconSize.Large);
}
