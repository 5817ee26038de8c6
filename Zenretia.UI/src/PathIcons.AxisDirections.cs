using System.Windows.Media;

namespace Zenretia.UI
{
    public static partial class PathIcons
    {
        public static ImageSource AxisXYImage => CadImageCache139 ??= IconFactory.BuildIcon(StringDecoder.Decrypt("", 60003), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
        public static ImageSource PlusYImage => CadImageCache140 ??= IconFactory.BuildIcon(StringDecoder.Decrypt("", 58562), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
        public static ImageSource PlusXImage => CadImageCache141 ??= IconFactory.BuildIcon(StringDecoder.Decrypt("", 59758), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
        public static ImageSource MinusXImage => CadImageCache142 ??= IconFactory.BuildIcon(StringDecoder.Decrypt("", 59997), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
        public static ImageSource MinusYImage => CadImageCache143 ??= IconFactory.BuildIcon(StringDecoder.Decrypt("", 62483), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
    }
}
