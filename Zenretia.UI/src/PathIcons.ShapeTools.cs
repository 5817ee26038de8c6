using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;
using static IconFactory;
using static EmbeddedArrayLoader;

namespace Zenretia.UI
{
    public static partial class PathIcons
    {
        public static ImageSource MidLineImage => CadImageCache069 ??=
            BuildIcon("M 7.3312984,847.27158 7.3270876,-0.90985173", GetFlag(1) != 0, GetSize(9), GetSize(10));

        public static ImageSource RectangleImage => CadImageCache070 ??=
            BuildIcon("m 3.2979612,2.5782396 5.6457108,0 0,5.6457104 -5.6457108,0 Z", GetFlag(1) != 0, GetSize(9), GetSize(10));

        public static ImageSource CircleImage => CadImageCache071 ??=
            BuildIcon("m 8.2979612,2.8570264 c -0.014161,1.3095026 -1.0823659,2.3597483 -2.3918685,2.3939861 -1.3352935,0.02796 -2.445565,-1.0480764 -2.4674398,-2.3834331 -0.022059,-1.3095026 1.01601,-2.4078259 2.325513,-2.472097 1.352083,-0.066263 2.4889354,1.0128975 2.4968486,2.3619985 z", GetFlag(1) != 0, GetSize(9), GetSize(10));
    }

}
