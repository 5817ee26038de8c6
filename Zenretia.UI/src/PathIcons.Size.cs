using System.Windows.Media;
using System.Windows.Controls;
using System.Windows;
using Zenretia.UI.Localization;

namespace Zenretia.UI
{
    public static partial class PathIcons
    {
        public static ImageSource SizeImage => CadImageCache303 ??= ImageEx.CreateFromPathGeometry(XamlHelper.FindString("PathIcons", "Size"), ImageEx.StandarSize, ImageEx.StandarVisual, Transparancy.GridIcons);
    }
}
