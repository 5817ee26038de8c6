using System.Windows.Media;

namespace Zenretia.UI
{
    public static partial class PathIcons
    {
        public static ImageSource NotchLinkImage
        {
            get
            {
                ImageSource image = CadImageCache128;
                if (image == null)
                {
                    image = IconFactory.BuildIcon(StringDecoder.GetString("", 62442), EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10));
                    CadImageCache128 = image;
                }
                return image;
            }
        }
    }
}
