namespace Zenretia.UI
{
    using wm = System.Windows.Media;

    public static partial class PathIcons
    {
        public static wm::ImageSource PdfImage
        {
            get { return CadImageCache016 ?? (CadImageCache016
                = IconFactory.BuildIcon(StringDecoder.GetString("", 59459), EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10))); }
        }
        
        public static wm::ImageSource ScannerImage
        {
            get { return CadImageCache017 ?? (CadImageCache017
                = IconFactory.BuildIcon(StringDecoder.GetString("", 60733), EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10))); }
        }
        
        public static wm::ImageSource DittoImage
        {
            get { return CadImageCache018 ?? (CadImageCache018
                = IconFactory.BuildIcon(StringDecoder.GetString("", 58337), EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10))); }
        }
        
        public static wm::ImageSource DittoAutoImage
        {
            get { return CadImageCache019 ?? (CadImageCache019
                = IconFactory.BuildIcon(StringDecoder.GetString("", 57724), EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10))); }
        }
    }
}
