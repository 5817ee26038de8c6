using System.Windows.Media;
using ss = Zenretia.SystemEx.SystemEx;

namespace Zenretia.UI
{
    public static partial class PathIcons
    {
        public static ImageSource ManualGradingImage { get => field ??= CreateImageSource("ManualGradeData", isLine: true, 12.0, 14.0); }

    }
}
