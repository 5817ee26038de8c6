using System.Security;
using System.Windows;
using System.Windows.Media;

namespace Zenretia.UI;

public static partial class PathIcons
{
    public static ImageSource? AlignmentXAxisImage =>
        CadImageCache158 ??= IconFactory.BuildIcon(StringDecoder.Decrypt("", 63250), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));

    public static ImageSource? AlignmentYAxisImage =>
        CadImageCache159 ??= IconFactory.BuildIcon(StringDecoder.Decrypt("", 62470), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));

    public static ImageSource? AlignmentXYAxisImage =>
        CadImageCache160 ??= IconFactory.BuildIcon(StringDecoder.Decrypt("", 62654), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));

    public static ImageSource? AlignmentDefaultImage =>
        CadImageCache161 ??= IconFactory.BuildIcon(StringDecoder.Decrypt("", 62080), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));

    public static ImageSource? GuideLineHorizontalImage =>
        CadImageCache162 ??= IconFactory.BuildIcon(StringDecoder.Decrypt("", 60863), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
}
