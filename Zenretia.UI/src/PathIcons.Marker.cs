using System.Windows.Media;
using Zenretia.Windows.Extensions;

namespace Zenretia.UI;

public static partial class PathIcons
{
    public static ImageSource MarkerImage => CadImageCache301 ??= "Marker.png".GetPackResourceImage();
}
