namespace Zenretia.UI;

using System.Windows.Media;

public static partial class PathIcons
{
    public static ImageSource? FullscreenImage => SvgExtProxy.SvgProxy("M400-240H200v200h200v80H120v-280h280v80Zm160 0v80h200v200h80v-280H560ZM200-560h-80v-280h280v80H200v200Zm560-80v-200H560v-80h280v280h-80Z");
}
