using System.Windows;
using System.Windows.Media;

namespace Zenretia.UI
{
    public static partial class PathIcons
    {
        public static ImageSource WrenchImage =>
            CadImageCache307 ??= IconFactory.BuildIcon(Resource.Wrench, false, 96, 96);
    }
}
