using System.Windows;
using System.Windows.Media;

namespace Zenretia.UI
{
    public static partial class PathIcons
    {
        public static ImageSource CurveBlendImage
        {
            get => CadImageCache089 ?? (CadImageCache089 = IconFactory.BuildIcon(
                StringDecoder.GetString("", 62087), EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10)));
        }

        public static ImageSource LineTransformImage
        {
            get => CadImageCache090 ?? (CadImageCache090 = IconFactory.BuildIcon(
                StringDecoder.GetString("", 62533), EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10)));
        }

        public static ImageSource LineDuplicateImage
        {
            get => CadImageCache091 ?? (CadImageCache091 = IconFactory.BuildIcon(
                StringDecoder.GetString("", 61512), EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10)));
        }

        public static ImageSource MergeImage
        {
            get => CadImageCache092 ?? (CadImageCache092 = IconFactory.BuildIcon(
                StringDecoder.GetString("", 63279), EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10)));
        }
    }
}
