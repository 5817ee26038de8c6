using System.Windows.Media;

namespace Zenretia.UI
{
    public static partial class PathIcons
    {
        public static ImageSource SpiralImage
        {
            get
            {
                ImageSource image = CadImageCache208;
                if (image == null)
                {
                    image = IconFactory.BuildIcon(StringDecoder.Decrypt("", 63472), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
                    CadImageCache208 = image;
                }
                return image;
            }
        }
    }
}
