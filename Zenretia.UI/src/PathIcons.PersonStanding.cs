using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Zenretia.UI
{
    public static partial class PathIcons
    {
        public static ImageSource PersonStandingImage
        {
            get
            {
                ImageSource image = CadImageCache326;
                if (image == null)
                {
                    image = IconFactory.BuildIcon(
                        StringDecoder.Decrypt("", 59287),
                        EmbeddedArrayLoader.GetIntValue(0) != 0,
                        EmbeddedArrayLoader.GetDoubleValue(9),
                        EmbeddedArrayLoader.GetDoubleValue(10));
                    CadImageCache326 = image;
                }
                return image;
            }
        }
    }
}
