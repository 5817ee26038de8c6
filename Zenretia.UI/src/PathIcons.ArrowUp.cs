using System.Windows.Media;

namespace Zenretia.UI
{
    public static partial class PathIcons
    {
        #region Properties

        public static ImageSource ArrowUpImage
        {
            get
            {
                ImageSource image = CadImageCache323;
                if (image == null)
                {
                    image = IconFactory.BuildIcon("pack://application:,,,/Zenretia.UI;component/Resources/Control/Path/Arrow_Up.dds", EmbeddedArrayLoader.GetFlag(0) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10));
                    CadImageCache323 = image;
                }

                return image;
            }
        }

        #endregion
    }
}
