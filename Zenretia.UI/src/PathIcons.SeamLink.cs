using System.Windows.Media;

namespace Zenretia.UI
{
    public static partial class PathIcons
    {
        public static ImageSource SeamLinkImage
            => CadImageCache124 ??= IconFactory.BuildIcon(
                StringDecoder.GetString("", 58706),
                EmbeddedArrayLoader.GetFlag(1) != 0,
                EmbeddedArrayLoader.GetSize(9),
                EmbeddedArrayLoader.GetSize(10));
    }
}
