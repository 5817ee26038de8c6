using System.Windows.Media;

namespace Zenretia.UI
{
    public static partial class PathIcons
    {
        public static ImageSource ArrowsUpFromLineImage
        {
            get
            {
                ImageSource image = CadImageCache321;
                if (image == null)
                {
                    image = IconFactory.BuildIcon("\ue2a2", EmbeddedArrayLoader.GetIntValue(0) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
                    CadImageCache321 = image;
                }
                return image;
            }
        }
    }
}
