using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using Zenretia.Windows;
using Zenretia.Windows.Controls.Media;

namespace Zenretia.UI
{
    public static partial class PathIcons
    {
        public static ImageSource SizeLibraryImage
        {
            get 
            {
                return CadImageCache135 ??= PathIconService.Instance.GetIcon(
                    Zenretia.Resources.ResourceIcons.Size, IconSizes.Icon, 
                    FontFamilies.MatchIconSizesAndWeights, FontWeights.MatchIconSizesAndWeights);
            }
        }

        public static ImageSource MaterialLibraryImage
        {
            get 
            {
                return CadImageCache136 ??= PathIconService.Instance.GetIcon(
                    Zenretia.Resources.ResourceIcons.Sheet_Material, IconSizes.Icon, 
                    FontFamilies.MatchIconSizesAndWeights, FontWeights.MatchIconSizesAndWeights);
            }
        }
    }
}
