using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

using ReactiveUI;

using Zenretia;

using ImageSource = System.Windows.Media.ImageSource;
using Viewbox = System.Windows.Controls.Viewbox;

namespace Zenretia.UI;

/// <summary>
/// 路徑圖資提供
/// </summary>
public static partial class PathIcons
{
    /// <summary>
    /// 旋轉中心
    /// </summary>
    public static ImageSource PivotImage
        => CadImageCache107 == null
        ? CadImageCache107 = IconFactory.BuildIcon(StringDecoder.Decrypt("", 62133), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10))
        : CadImageCache107;

    /// <summary>
    /// 描邊
    /// </summary>
    public static ImageSource PatternTraceImage
        => CadImageCache108 == null
        ? CadImageCache108 = IconFactory.BuildIcon(StringDecoder.Decrypt("", 57864), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10))
        : CadImageCache108;

    /// <summary>
    /// 切割
    /// </summary>
    public static ImageSource PatternDivideImage
        => CadImageCache109 == null
        ? CadImageCache109 = IconFactory.BuildIcon(StringDecoder.Decrypt("", 63276), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10))
        : CadImageCache109;

    /// <summary>
    /// 組合
    /// </summary>
    public static ImageSource PatternCombineImage
        => CadImageCache110 == null
        ? CadImageCache110 = IconFactory.BuildIcon(StringDecoder.Decrypt("", 57382), EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10))
        : CadImageCache110;
}
