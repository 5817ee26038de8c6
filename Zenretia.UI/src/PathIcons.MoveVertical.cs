using System.Windows;
using System.Windows.Media;

namespace Zenretia.UI;

public static partial class PathIcons
{
    public static ImageSource MoveVerticalImage
    {
        get
        {
            return CadImageCache308 ??= IconFactory.BuildIcon(StringDecoder.Decrypt("", 59396), EmbeddedArrayLoader.GetIntValue(0) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
        }
    }
}
