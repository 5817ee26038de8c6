using System.Windows.Media;

namespace Zenretia.UI;

public static partial class PathIcons
{
    public static ImageSource FlipImage => CadImageCache082 ??=
        IconFactory.BuildIcon(StringDecoder.Decrypt("", 58561), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));

    public static ImageSource PatternTransformImage => CadImageCache083 ??=
        IconFactory.BuildIcon(StringDecoder.Decrypt("", 57546), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));

    public static ImageSource ScaleImage => CadImageCache084 ??=
        IconFactory.BuildIcon(StringDecoder.Decrypt("", 61352), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));

    public static ImageSource ModifyImage => CadImageCache085 ??=
        IconFactory.BuildIcon(StringDecoder.Decrypt("", 62827), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));

    public static ImageSource LineLengthAdjustImage => CadImageCache086 ??=
        IconFactory.BuildIcon(StringDecoder.Decrypt("", 60297), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
}
