namespace Zenretia.UI;

using System.Windows.Media;

public static partial class PathIcons
{
    public static ImageSource SeamMatchImage =>
        CadImageCache125 ??= IconFactory.BuildIcon(StringDecoder.GetString("", 61408), EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10));
}
