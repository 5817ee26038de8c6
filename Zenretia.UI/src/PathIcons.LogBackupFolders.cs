using System.Windows.Media;

namespace Zenretia.UI;

public static partial class PathIcons
{
    public static ImageSource LogOpenImage
    {
        get
        {
            return CadImageCache182 ?? (CadImageCache182 = IconFactory.BuildIcon(StringDecoder.Decrypt("", 59733), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10)));
        }
    }

    public static ImageSource BackupOpenImage
    {
        get
        {
            return CadImageCache183 ?? (CadImageCache183 = IconFactory.BuildIcon(StringDecoder.Decrypt("", 60167), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10)));
        }
    }

    public static ImageSource SampleFolderImage
    {
        get
        {
            return CadImageCache184 ?? (CadImageCache184 = IconFactory.BuildIcon(StringDecoder.Decrypt("", 59741), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10)));
        }
    }

    public static ImageSource BookImage
    {
        get
        {
            return CadImageCache185 ?? (CadImageCache185 = IconFactory.BuildIcon(StringDecoder.Decrypt("", 58022), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10)));
        }
    }
}
