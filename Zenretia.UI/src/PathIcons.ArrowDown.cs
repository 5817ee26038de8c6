using System.Windows.Media;
namespace Zenretia.UI
{
    public static partial class PathIcons
    {
        public static ImageSource ArrowDownImage
        {
            get
            {
                ImageSource obj = ArrowDownImageCache;
                if (obj == null)
                {
                    obj = PathToImageSource(Elements.Arrow_Down, Brushes.Black);
                    ArrowDownImageCache = obj;
                }
                return obj;
            }
        }
    }
}
