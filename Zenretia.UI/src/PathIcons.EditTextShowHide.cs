using System.Windows;
using System.Windows.Media;
using Zenretia.UI;

namespace Zenretia.UI
{
    public static partial class PathIcons
    {
        public static ImageSource EditTextImage
        {
            get
            {
                if (CadImageCache196 == null)
                {
                    CadImageCache196 = IconFactory.BuildIcon(StringDecoder.Decrypt("", 58682), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
                }

                return CadImageCache196;
            }
        }

        public static ImageSource RoundCornerImage2
        {
            get
            {
                if (CadImageCache197 == null)
                {
                    CadImageCache197 = IconFactory.BuildIcon(StringDecoder.Decrypt("", 59168), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
                }

                return CadImageCache197;
            }
        }

        public static ImageSource ShowImage
        {
            get
            {
                if (CadImageCache198 == null)
                {
                    CadImageCache198 = IconFactory.BuildIcon(StringDecoder.Decrypt("", 60017), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
                }

                return CadImageCache198;
            }
        }

        public static ImageSource HideImage
        {
            get
            {
                if (CadImageCache199 == null)
                {
                    CadImageCache199 = IconFactory.BuildIcon(StringDecoder.Decrypt("", 59858), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
                }

                return CadImageCache199;
            }
        }
    }
}
