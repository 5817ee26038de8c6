using System.Windows;
using System.Windows.Media;

namespace Zenretia.UI
{
    public static partial class PathIcons
    {
        public static ImageSource MoveUpImage
        {
            get
            {
                if (CadImageCache293 == null)
                {
                    CadImageCache293 = IconFactory.BuildIcon(StringDecoder.Decrypt("", 63471), EmbeddedArrayLoader.GetIntValue(0) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
                }

                return CadImageCache293;
            }
        }
    }
}
