using System.Windows.Media;

namespace Zenretia.UI
{
	public static partial class PathIcons
	{
		#region patternOriginalImage
		/// <summary>
		/// ImageSource for pattern original element
		/// </summary>
		public static ImageSource PatternOriginalImage
		{
			get
			{
				return
					CadImageCache116
					??= Zenretia.UI.PathIcons.Create(
						"M9,3V5H7v2H5V5H3V3H9M10,21V19H8V17H6v2H4v2h6M21,10V8H19V6H17V8H15v2h2v2h2V10h2M21,14V12H19v2H17v2h4V14Z",
						true,
						Millimeters.Hundreds(9),
						Millimeters.Hundreds(10)
					);
			}
		}
		#endregion patternOriginalImage
		#region convertBoundaryImage
		/// <summary>
		/// ImageSource for convert boundary element
		/// </summary>
		public static ImageSource ConvertBoundaryImage
		{
			get
			{
				return
					CadImageCache117
					??= Zenretia.UI.PathIcons.Create(
						"M3,3H13V13H3V3M5,5V7H7V5H5M9,5V9H5V11H7V13H9V11H11V9H9V7H11V5H9m8,6h2V9H17m2,6H17v2h2m-4,0V15H13v6h3m4,0H18v4h6M19,5V3H17V5M3,15H5v2H3m0-4h2V9H3m6,8H5v2h4m-4,0H3v2h2m16,0v4H13V11h8V5h-4V3h6V19Z",
						true,
						Millimeters.Hundreds(9),
						Millimeters.Hundreds(10)
					);
			}
		}
		#endregion convertBoundaryImage
		#region changeStartingPointImage
		/// <summary>
		/// ImageSource for change starting point element
		/// </summary>
		public static ImageSource ChangeStartingPointImage
		{
			get
			{
				return
					CadImageCache118
					??= Zenretia.UI.PathIcons.Create(
						"M7.79,3.31,5.1,5.79,2.9,3.59,0,6.5V12H6V3.31m4,1.45-2,2V12H16V9m5,0a2,2,0,0,0,2-2,2,2,0,0,0-2-2h0a2,2,0,0,0-2,2A2,2,0,0,0,18,9ZM2,21v1H22V21Z",
						true,
						Millimeters.Hundreds(9),
						Millimeters.Hundreds(10)
					);
			}
		}
		#endregion changeStartingPointImage
		#region grainEditImage
		/// <summary>
		/// ImageSource for grain edit element
		/// </summary>
		public static ImageSource GrainEditImage
		{
			get
			{
				return
					CadImageCache119
					??= Zenretia.UI.PathIcons.Create(
						"M24,21H20V17H18v4H14V13h4V9H14V5H10V9H6V5H2V9H4v8h4v4h8V15h2Z",
						true,
						Millimeters.Hundreds(9),
						Millimeters.Hundreds(10)
					);
			}
		}
		#endregion grainEditImage
	}
}
