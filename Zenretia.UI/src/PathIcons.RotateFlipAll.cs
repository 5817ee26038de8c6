using System.Windows.Media;

namespace Zenretia.UI;

public static partial class PathIcons
{
    public static ImageSource RotateAllPlaceImage => CadImageCache313 ??= IconFactory.BuildIcon(StringDecoder.Decrypt("", 63351), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
    public static ImageSource FlipAllPlaceImage => CadImageCache314 ??= IconFactory.BuildIcon(StringDecoder.Decrypt("", 59876), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
}
