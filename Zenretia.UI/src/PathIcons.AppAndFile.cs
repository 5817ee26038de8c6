using System.Windows;
using System.Windows.Media;


namespace Zenretia.UI;


public static partial class PathIcons
{
    public static ImageSource ZenretiaNestImage =>
        field ??= PathIcon.CreateImageSource(
            [
                ("Red", "81.667,81.667,81.666,0 0,81.667"),
                ("Orange", "0,81.667 81.666,0 163.333,81.667"),
            ]);

    public static ImageSource ZenretiaSpoolerImage =>
        field ??= PathIcon.CreateImageSource(
            [
                ("Red", "81.667,81.667,81.666,0 0,81.667"),
                ("Blue", "0,81.667 81.666,0 163.333,81.667"),
            ]);

    public static ImageSource DockingWindowIconImage => field ??= PathIcon.CreateFromResourceKey("Path_Icon_Window");

    public static ImageSource FileImage => field ??= PathIcon.CreateFromResourceKey("Path_Icon_Document");

    public static ImageSource PaperLightImage => field ??= PathIcon.CreateFromResourceKey("Path_Icon_PaperLight");

    public static ImageSource PaperMediumImage => field ??= PathIcon.CreateFromResourceKey("Path_Icon_PaperMedium");

    public static ImageSource PaperDarkImage => field ??= PathIcon.CreateFromResourceKey("Path_Icon_PaperDark");

    public static ImageSource FolderImage => field ??= PathIcon.CreateFromResourceKey("Path_Icon_Folder", 16, 12);

    public static ImageSource SaveImage => field ??= PathIcon.CreateFromResourceKey("Path_Icon_Save", scaleMultiplier: 0.95);
}
