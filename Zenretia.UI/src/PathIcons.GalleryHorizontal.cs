using System.Windows.Media;

namespace Zenretia.UI
{
    public static partial class PathIcons
    {
        public static ImageSource GalleryHorizontalImage
        {
            get
            {
                if (CadImageCache316 == null)
                {
                    CadImageCache316 = IconFactory.BuildIcon(StringDecoder.Decrypt("", 0x0000f850), EmbeddedArrayLoader.GetIntValue(0) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
                }
                return CadImageCache316;
            }
        }
    }
}
