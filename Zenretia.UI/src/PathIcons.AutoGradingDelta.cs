namespace Zenretia.UI;

using System.Windows.Media;

public static partial class PathIcons
{
    public static ImageSource AutoGradingImage => CadImageCache153 ??=
        IconFactory.BuildIcon("Auto_Grading.cur", EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10));

    public static ImageSource ReLoadImage => CadImageCache154 ??=
        IconFactory.BuildIcon("ReLoad.ico", EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10));

    public static ImageSource CopyDeltaImage => CadImageCache155 ??=
        IconFactory.BuildIcon("CopyDelta.ico", EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10));

    public static ImageSource DeltaFlipImage => CadImageCache156 ??=
        IconFactory.BuildIcon("DeltaFlip.cur", EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10));

    public static ImageSource AlignmentLineImage => CadImageCache157 ??=
        IconFactory.BuildIcon("AlignmentLine.cur", EmbeddedArrayLoader.GetFlag(1) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10));
}
