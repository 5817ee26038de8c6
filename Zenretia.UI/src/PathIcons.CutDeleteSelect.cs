using System.Windows;
using System.Windows.Media;
using Windows.Win32;

namespace Zenretia.UI;

public static partial class PathIcons
{
    #region Public Properties

    public static ImageSource ContentCutImage
        => CadImageCache061 ??= (ImageSource)Converters.PathToDrawingImage.Convert((PathData.ContentCut, true, 18.0, 18.0), default, default, default);

    public static ImageSource DeleteImage
        => CadImageCache062 ??= (ImageSource)Converters.PathToDrawingImage.Convert((PathData.Delete, true, 18.0, 18.0), default, default, default);

    public static ImageSource AnalysisImage
        => CadImageCache063 ??= (ImageSource)Converters.PathToDrawingImage.Convert((PathData.Analysis, true, 18.0, 18.0), default, default, default);

    public static ImageSource SelectImage
        => CadImageCache064 ??= (ImageSource)Converters.PathToDrawingImage.Convert((PathData.SelectAll, true, 18.0, 18.0), default, default, default);

    #endregion
}
