using System.Windows.Media;

namespace Zenretia.UI
{
    public static partial class PathIcons
    {
        public static ImageSource Numeric3BoxImage
            => CadImageCache218 ??= IconFactory.BuildIcon
            (
                "M3,3H21A2,2 0,0 1,23,5V19A2,2 0,0 1,21,21H3A2,2 0,0 1,1,19V5A2,2 0,0 1,3,3M8,15H9.5V17.25H14.75V15H16.25V13.25H15.5V12H16.25V10H14.75V7.75H9.5V10H8V12H8.75V13.25H8Z",
                EmbeddedArrayLoader.GetIntValue(1) != 0,
                EmbeddedArrayLoader.GetDoubleValue(9),
                EmbeddedArrayLoader.GetDoubleValue(10)
            );
        public static ImageSource Numeric4BoxImage
            => CadImageCache219 ??= IconFactory.BuildIcon
            (
                "M3,3H21A2,2 0,0 1,23,5V19A2,2 0,0 1,21,21H3A2,2 0,0 1,1,19V5A2,2 0,0 1,3,3M7.25,15H8.75V12.75H12.75V13.25H14.25V17.25H15.75V12.75H16.75V11.25H15.75V7.75H14.25V11.25H13.25V10H12.75V7.75H8.75V10H7.25V15Z",
                EmbeddedArrayLoader.GetIntValue(1) != 0,
                EmbeddedArrayLoader.GetDoubleValue(9),
                EmbeddedArrayLoader.GetDoubleValue(10)
            );
        public static ImageSource Numeric5BoxImage
            => CadImageCache220 ??= IconFactory.BuildIcon
            (
                "m 3,3 H 21 A 2,2 0 0 1 23,5 V 19 A 2,2 0 0 1 21,21 H 3 A 2,2 0 0 1 1,19 V 5 A 2,2 0 0 1 3,3 M 9.25,17 H 15.5 V 15.75 H 10.75 V 14 H 14.75 A 1.51,1.51 0 0 0 16.25,12.5 V 9.25 A 1.51,1.51 0 0 0 14.75,7.75 H 9.25 V 9.25 H 13.75 V 10.5 H 9.75 A 1.51,1.51 0 0 0 8.25,12 V 15.5 A 1.51,1.51 0 0 0 9.75,17",
                EmbeddedArrayLoader.GetIntValue(1) != 0,
                EmbeddedArrayLoader.GetDoubleValue(9),
                EmbeddedArrayLoader.GetDoubleValue(10)
            );
        public static ImageSource Numeric6BoxImage
            => CadImageCache221 ??= IconFactory.BuildIcon
            (
                "M3,3H21A2,2 0,0 1,23,5V19A2,2 0,0 1,21,21H3A2,2 0,0 1,1,19V5A2,2 0,0 1,3,3M0,0H24V24H0M10.75,15H13.25A1.51,1.51 0,0 0,14.75,13.5V12.5A1.51,1.51 0,0 0,13.25,11H10.75A1.51,1.51 0,0 0,9.25,12.5V13.5A1.51,1.51 0,0 0,10.75,15M9.25,9.25V7.75H14.75V9.25Z",
                EmbeddedArrayLoader.GetIntValue(1) != 0,
                EmbeddedArrayLoader.GetDoubleValue(9),
                EmbeddedArrayLoader.GetDoubleValue(10)
            );
        public static ImageSource Numeric7BoxImage
            => CadImageCache222 ??= IconFactory.BuildIcon
            (
                "M3,3H21A2,2 0,0 1,23,5V19A2,2 0,0 1,21,21H3A2,2 0,0 1,1,19V5A2,2 0,0 1,3,3M9.25,17H10.75V12.75H15.75V11.25H10.75V7.75H9.25V11.25H8.25V12.75H9.25Z",
                EmbeddedArrayLoader.GetIntValue(1) != 0,
                EmbeddedArrayLoader.GetDoubleValue(9),
                EmbeddedArrayLoader.GetDoubleValue(10)
            );
        public static ImageSource Numeric8BoxImage
            => CadImageCache223 ??= IconFactory.BuildIcon
            (
                "M3,3H21A2,2 0,0 1,23,5V19A2,2 0,0 1,21,21H3A2,2 0,0 1,1,19V5A2,2 0,0 1,3,3M10.75,15H13.25A1.51,1.51 0,0 0,14.75,13.5V12.5A1.51,1.51 0,0 0,13.25,11H14.75V9.25A1.51,1.51 0,0 0,13.25,7.75H10.75A1.51,1.51 0,0 0,9.25,9.25V11H10.75A1.51,1.51 0,0 0,9.25,12.5V13.5A1.51,1.51 0,0 0,10.75,15M9.25,9.25A0.5,0.5 0,0 1,9.75,8.75H13.75A0.5,0.5 0,0 1,14.25,9.25V10.25A0.5,0.5 0,0 1,13.75,10.75H9.75A0.5,0.5 0,0 1,9.25,10.25M9.25,14.25A0.5,0.5 0,0 1,9.75,13.75H14.25A0.5,0.5 0,0 1,14.75,14.25V15.25A0.5,0.5 0,0 1,14.25,15.75H9.75A0.5,0.5 0,0 1,9.25,15.25M9.25,11.75A0.5,0.5 0,0 1,9.75,11.25H14.25A0.5,0.5 0,0 1,14.75,11.75V12.75A0.5,0.5 0,0 1,14.25,13.25H9.75A0.5,0.5 0,0 1,9.25,12.75M9.25,14.25A0.5,0.5 0,0 0,9.75,14.75H14.25A0.5,0.5 0,0 0,14.75,14.25V13.25A0.5,0.5 0,0 0,14.25,12.75H9.75A0.5,0.5 0,0 0,9.25,13.25",
                EmbeddedArrayLoader.GetIntValue(1) != 0,
                EmbeddedArrayLoader.GetDoubleValue(9),
                EmbeddedArrayLoader.GetDoubleValue(10)
            );
        public static ImageSource Numeric9BoxImage
            => CadImageCache224 ??= IconFactory.BuildIcon
            (
                "M3,3H21A2,2 0,0 1,23,5V19A2,2 0,0 1,21,21H3A2,2 0,0 1,1,19V5A2,2 0,0 1,3,3M10.75,15H13.25A1.51,1.51 0,0 0,14.75,13.5V9.25A1.51,1.51 0,0 0,13.25,7.75H10.75A1.51,1.51 0,0 0,9.25,9.25V13.5A1.51,1.51 0,0 0,10.75,15M9.25,12.75V12.5A0.51,0.51 0,0 1,9.75,12H13.75A0.51,0.51 0,0 1,14.25,12.5V12.75A0.51,0.51 0,0 1,13.75,13.25H9.75A0.51,0.51 0,0 1,9.25,12.75M9.25,9.25A0.51,0.51 0,0 1,9.75,8.75H13.75A0.51,0.51 0,0 1,14.25,9.25V9.5A0.51,0.51 0,0 1,13.75,10H9.75A0.51,0.51 0,0 1,9.25,9.5Z",
                EmbeddedArrayLoader.GetIntValue(1) != 0,
                EmbeddedArrayLoader.GetDoubleValue(9),
                EmbeddedArrayLoader.GetDoubleValue(10)
            );
        public static ImageSource Numeric10BoxImage
            => CadImageCache225 ??= IconFactory.BuildIcon
            (
                "M3,3H21A2,2 0,0 1,23,5V19A2,2 0,0 1,21,21H3A2,2 0,0 1,1,19V5A2,2 0,0 1,3,3M 6.25,17 H7.75 V14.75 H11.75 V15.25 H13.25 V17 H14.75 V14.75 H15.75 V7.75 H13.25 V11 H12.75 V10.25 H11.75 V7.75 H6.25 V11.25 H10.75 V13.25 H9.25 V15.5 H8.25 V13.25 H7.25 V11.25 H6.25 Z",
                EmbeddedArrayLoader.GetIntValue(1) != 0,
                EmbeddedArrayLoader.GetDoubleValue(9),
                EmbeddedArrayLoader.GetDoubleValue(10)
            );
    }
}
