using System.Windows.Media;

namespace Zenretia.UI;

public static partial class PathIcons
{
    public static ImageSource NotchEditImage => CadImageCache126 ??= IconFactory.BuildIcon(StringDecoder.Decrypt("iT4B~~PGiNYDkUEQlMiiNQmxNUFmCLFkWHFMYIWjNHJYdGYdRWKYeMx", 62667), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
    public static ImageSource NotchSettingImage => CadImageCache127 ??= IconFactory.BuildIcon(StringDecoder.Decrypt("iT4B~~PGiNYDkUEQlMiiNQmxNUFmCLFkWHF6JUP5ijNJcYhaKihVXAYlDhTKLVml43DGA2EaqiNBNaRUYmV", 59287), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
}
