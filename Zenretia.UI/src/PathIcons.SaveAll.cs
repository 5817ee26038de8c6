using System.Windows.Media;

namespace Zenretia.UI
{
    public static partial class PathIcons
    {
        public static ImageSource SaveAllImage
        {
            get
            {
                ImageSource image = CadImageCache299;
                if (image == null)
                {
                    image = IconFactory.BuildIcon(StringDecoder.Decrypt("", 58225), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
                    CadImageCache299 = image;
                }
                return image;
            }
        }
	}
}
