using System.Windows;
using System.Windows.Media;

namespace Zenretia.UI;

public static partial class PathIcons
{
    public static ImageSource UngroupImage => CadImageCache310 ?? 
        (CadImageCache310 = Geometry.Parse(PathResources.Ungroup).LoadScaledVectorImage(FlipMode.None, 9, 10));    
}
