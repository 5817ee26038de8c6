using System.Windows.Media;
#nullable enable
namespace Zenretia.UI;

/// <summary>
///     提供按需创建并缓存的图标图片资源
/// </summary>
public static partial class PathIcons
{
    public static ImageSource ArrowLeftImage
    {
        get
        {
            ImageSource? num = CadImageCache322;
            if (num == null)
            {
                num = PathIconExtensions.ToImage(
                    PathIcon.ArrowLeft,
                    false,
                    PathIconExtensions.PathIconStretch,
                    PathIconExtensions.PathIconSize);
                CadImageCache322 = num;
            }
            return num;
        }
    }
}
