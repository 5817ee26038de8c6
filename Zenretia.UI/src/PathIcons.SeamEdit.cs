using System.Windows.Media;

namespace Zenretia.UI;

public static partial class PathIcons
{
    public static ImageSource SeamEditImage
    {
        get
        {
            return CadImageCache122
                ??= IconFactory.BuildIcon(StringDecoder.Decrypt("", 58454), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
        }
    }
}
