using System.Windows.Media;

namespace Zenretia.UI
{
    public static partial class PathIcons
    {
        public static ImageSource NameImage { get { return CadImageCache304 ?? (CadImageCache304 = Zenretia.Windows.ExtractIcons.ExtractBitmapSource("User32.dll", 32512, true, 16, 16)); } }
        public static ImageSource AutoNestImage { get { return CadImageCache305 ?? (CadImageCache305 = Zenretia.Windows.ExtractIcons.ExtractBitmapSource("User32.dll", 32514, true, 16, 16)); } }
        public static ImageSource ReNestImage { get { return CadImageCache306 ?? (CadImageCache306 = Zenretia.Windows.ExtractIcons.ExtractBitmapSource("User32.dll", 32516, true, 16, 16)); } }
    }
}
