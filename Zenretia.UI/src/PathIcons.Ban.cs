using System.Windows.Media;

namespace Zenretia.UI;

public static partial class PathIcons
{
    public static ImageSource BanImage => field ??= ResourceExtensions.GetImage("ban.png", true, Consts.AngularErrorMargins, Consts.RightAnglesCount);
}
