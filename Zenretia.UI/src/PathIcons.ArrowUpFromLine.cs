using ActiproSoftware.Media;
using System.Windows.Media;
using Zenretia.UI.Converters;

namespace Zenretia.UI;

public static partial class PathIcons
{
#region Icons
    public static ImageSource ArrowUpFromLineImage
        => field ??= CreatePath(FontAwesome7Icons.ArrowUpFromLine.GetMetadata(false));
#endregion
}
