using System.Windows.Media;

namespace Zenretia.UI;

public static partial class PathIcons
{
    public static ImageSource SeamSwitchImage
    {
        get
        {
            var imageSource = CadImageCache123;
            if (imageSource == null)
            {
                imageSource = SvgPathBuilder.Svg("M8 72.4H2.9a3.8 3.8 0 01-3.8-3.8v-61a3.8 3.8 0 013.7-3.8H8m12.1 22.4H24m25.8 18.1h5.1a3.8 3.8 0 003.8-3.8v-61a3.8 3.8 0 00-3.8-3.8h-5.1M32.1 44.8h5m31 0h-4M53.6 15.8h5m.6 14.2a3 3 0 013 3m-51.2 0a3 3 0 013-3.1m25.7 51h-5.5l-3.7 6.5a3.8 3.8 0 01-6.6 0l-3.7-6.5h-5.7a3.8 3.8 0 01-3.3-5.7l1.4-2.4 11-19.4a3.7 3.7 0 016.6 0l11 19.4 1.5 2.4a3.8 3.8 0 01-3.3 5.7z", true);
                CadImageCache123 = imageSource;
            }
            return imageSource;
        }
    }
}
