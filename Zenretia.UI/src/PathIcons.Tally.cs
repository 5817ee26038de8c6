using System.Windows.Media;
using Zenretia.Windows;

namespace Zenretia.UI
{
    public static partial class PathIcons
    {
        public static ImageSource Tally5Image
        {
            get => field ??= Images.GetImage(Resources.IconTriangleStrokeInset1px, App.IsLightTheme, 10f, 5f)!;
        }
    }
}
