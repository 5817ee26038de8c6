#region Using Directives

using System.Windows;
using System.Windows.Media;

#endregion

namespace Zenretia.UI {
    public static partial class PathIcons {
        public static ImageSource PanelBottomCloseImage { get { return CadImageCache282 ??= IconFactory.BuildIcon("M 320,104 96,328q-6,6 -13.5,9t-14.5,3q-7,0 -14.5,-3t-13.5,-9q-6,-6 -9,-13.5t-3,-14.5q0,-7 3,-14.5t9,-13.5l208,-208H32q-7,0 -14.5,-3t-12.5,-9q-6,-6 -9,-13t-3,-15q0,-8 3,-15t9,-13q6,-6 13,-9t15,-3h256q9,0 16,7t7,16v256q0,8 -3,15t-9,13q-6,6 -13,9t-15,3q-8,0 -15,-3t-13,-9z", EmbeddedArrayLoader.GetIntValue(0) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10)); } }
    }
}
