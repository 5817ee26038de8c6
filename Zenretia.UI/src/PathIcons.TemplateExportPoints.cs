using System.Windows.Media;

namespace Zenretia.UI;

public static partial class PathIcons
{
    public static ImageSource TemplateImage =>
        CadImageCache226 ??= IconFactory.BuildIcon(
            StringDecoder.Decrypt("", 0xF7C0),
            EmbeddedArrayLoader.GetIntValue(1) != 0,
            EmbeddedArrayLoader.GetDoubleValue(9),
            EmbeddedArrayLoader.GetDoubleValue(10));

    public static ImageSource ExportPointsImage =>
        CadImageCache227 ??= IconFactory.BuildIcon(
            StringDecoder.Decrypt("", 0xE189),
            EmbeddedArrayLoader.GetIntValue(1) != 0,
            EmbeddedArrayLoader.GetDoubleValue(9),
            EmbeddedArrayLoader.GetDoubleValue(10));
}
