#if NCRUNCH
#else
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using Zenretia.Windows;

namespace Zenretia.UI
{
	public static partial class PathIcons
	{
		#region Properties

		public static ImageSource ExportHPGLImage => CadImageCache195 ??=
			IconFactory.BuildIcon(
				"M 50 100 L 390 100 L 390 130 L60 130 L60 180 L560 180 L560 130 L430 130 L430 100 L570 100 L570 190 L50 190 Z " +
				"M 290 120 V 10" +
				"M 200 120 L 290 10 L 380 120" +
				"M 70 240 H 550 V 300 H 70 V 420 H 550 V 480 H 70 V 300 Z", false, 10, 10);

		#endregion
	}
}
#endif
