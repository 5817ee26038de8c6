using System.Windows.Media;

namespace Zenretia.UI
{
    public static partial class PathIcons
    {
        public static ImageSource RotateCwImage {
            get {
                if (CadImageCache296 == null) {
                    CadImageCache296 = IconFactory.BuildIcon(
                        StringDecoder.Decrypt("M 11.666667,3.3333333 H 9.9999999 C 7.8611365,3.3333333 5.8676429,4.4018934 4.6801149,6.1805196 L 4.0000001,7.1999998 H 0 L 10.000001,22.199999 20,7.1999998 h -4 L 15.319885,6.1805196 C 14.988989,5.6845422 14.618347,5.223954 14.214328,4.8024512 13.942114,4.5189492 13.65017,4.2520262 13.333333,4.0153136 13.017362,3.7789461 12.686993,3.5658606 12.333333,3.3842007 11.852453,3.1370793 11.339805,2.9573192 10.811585,2.8488676 10.544937,2.79407 10.274786,2.7606388 10.002389,2.7473376 Z}", 59223),
                        EmbeddedArrayLoader.GetIntValue(0) != 0,
                        EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
                }
                return CadImageCache296;
            }
        }
    }
}
