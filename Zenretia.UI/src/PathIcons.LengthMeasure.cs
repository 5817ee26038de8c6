using System.Windows.Media;

namespace Zenretia.UI
{
    public static partial class PathIcons
    {
        public static ImageSource LengthMeasureImage
        {
            get { return CadImageCache097 ?? (CadImageCache097 = IconFactory.BuildIcon(StringDecoder.GetString("", 58203), EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10))); }
        }
    }
}
