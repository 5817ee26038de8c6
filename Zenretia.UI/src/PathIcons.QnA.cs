namespace Zenretia.UI;

public static partial class PathIcons
{
    public static System.Windows.Media.ImageSource QNAImage => CadImageCache187 ?? (CadImageCache187 = IconFactory.BuildIcon("/Zenretia.Common;component/Resources/icb_qna.png", EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10)));
}
