using Zenretia.Runtime;
using System.Windows.Media;

namespace Zenretia.UI;

public static partial class PathIcons
{
    public static ImageSource SquareDashedMousePointerImage =>
        field ??= XamlUtility.BitmapSourceFromResource("square-dashed-mouse-pointer.ico");
}
