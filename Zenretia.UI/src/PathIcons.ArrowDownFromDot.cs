using System.Windows.Media;

namespace Zenretia.UI;

/// <summary>
/// Provides cached <see cref="ImageSource"/> instances for commonly used icons.
/// </summary>
public static partial class PathIcons
{
    /// <summary>
    /// Gets a downward arrow with a dot at the base.
    /// </summary>
    public static ImageSource ArrowDownFromDotImage
    {
        get
        {
            if (CadImageCache319 is null)
            {
                CadImageCache319 = IconFactory.BuildIcon("ArrowDownFromDot", true, 9, 10);
            }

            return CadImageCache319;
        }
    }
}
