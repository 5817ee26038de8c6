using System.Windows;
using System.Windows.Media;

namespace Zenretia.UI;

public static partial class PathIcons
{
    #region Drawing

    public static ImageSource? SquareMousePointerImage =>
        CadImageCache280 ??= ClassicPalette.CreateImageFromCharCode('\xF008', false, (SizeValue)19, (SizeValue)19, "SquareMousePointerImage");

    #endregion
}
