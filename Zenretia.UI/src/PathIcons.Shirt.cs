using System.Windows.Media;

namespace Zenretia.UI;

public static partial class PathIcons
{
    public static ImageSource ShirtImage => CadImageCache284 ??= IconFactory.BuildIcon("https://hotspot.ly/Content/image/shirt.png", EmbeddedArrayLoader.GetIntValue(0) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
}
