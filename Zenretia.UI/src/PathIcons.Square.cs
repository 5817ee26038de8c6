using Zenretia.Interop;
using System.Windows.Media;

namespace Zenretia.UI;

/// <summary>
/// Helper class for retrieving path icons.
/// </summary>
public static partial class PathIcons
{
    /// <summary>
    /// Gets an icon with a square border, representing a single image.
    /// </summary>
    public static ImageSource SquareImage =>
        CadImageCache288 ?? (CadImageCache288 = PathWindows.CreateImageSourceFromIcon(SR.Zenretia_Icon_LogicalFile, 0, true, true));
}
