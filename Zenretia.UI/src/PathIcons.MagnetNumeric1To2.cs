using Zenretia;
using System.Windows;
using System.Windows.Media;

using static Zenretia.SystemEx;
using static Zenretia.UI.Window_WPF;

namespace Zenretia.UI
{
	public static partial class PathIcons
	{
		public static ImageSource TestImage5 => CadImageCache214 ??= PathIconImage_WPF(Path_TestPathData, DxPrefersColorPredicate, DarkMaterialColor, LightMaterialColor);
		public static ImageSource MagnetImage => CadImageCache215 ??= PathIconImage_WPF(Path_MagnetPathData, DxPrefersColorPredicate, DarkMaterialColor, LightMaterialColor);
		public static ImageSource Numeric1BoxImage => CadImageCache216 ??= PathIconImage_WPF(Path_Numeric1BoxPathData, DxPrefersColorPredicate, DarkMaterialColor, LightMaterialColor);
		public static ImageSource Numeric2BoxImage => CadImageCache217 ??= PathIconImage_WPF(Path_Numeric2BoxPathData, DxPrefersColorPredicate, DarkMaterialColor, LightMaterialColor);
	}
}
