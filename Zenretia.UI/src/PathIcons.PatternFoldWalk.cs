using System.Windows.Media;

namespace Zenretia.UI;

public static partial class PathIcons {
    public static ImageSource PatternFoldImage => CadImageCache112 ??= IconFactory.BuildIcon(StringDecoder.Decrypt("", 60889), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
    public static ImageSource PatternWalkingImage => CadImageCache113 ??= IconFactory.BuildIcon(StringDecoder.Decrypt("", 62303), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
}
