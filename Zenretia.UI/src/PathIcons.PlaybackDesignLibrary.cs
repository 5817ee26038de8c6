using System.ComponentModel;
using System.Windows.Media;
using WPFLocalizeExtension.Engine;

namespace Zenretia.UI
{
	public static partial class PathIcons
	{
		public static ImageSource PieceBoxDownImage
		{
			get
			{
				if (CadImageCache268 == null)
				{
					CadImageCache268 = IconFactory.BuildIcon("Zenretia.UI;Component/Resources/Icons/PieceBoxSearchPopupDown.svg", true, 18, 18);
				}
				return CadImageCache268;
			}
		}

		public static ImageSource SkipBackwardImage
		{
			get
			{
				if (CadImageCache269 == null)
				{
					CadImageCache269 = IconFactory.BuildIcon("Zenretia.UI;Component/Resources/Icons/SkipBackward.svg", true, 18, 18);
				}
				return CadImageCache269;
			}
		}

		public static ImageSource StepBackwardImage
		{
			get
			{
				if (CadImageCache270 == null)
				{
					CadImageCache270 = IconFactory.BuildIcon("Zenretia.UI;Component/Resources/Icons/StepBackward.svg", true, 18, 18);
				}
				return CadImageCache270;
			}
		}

		public static ImageSource PauseImage
		{
			get
			{
				if (CadImageCache271 == null)
				{
					CadImageCache271 = IconFactory.BuildIcon("Zenretia.UI;Component/Resources/Icons/Pause.svg", true, 18, 18);
				}
				return CadImageCache271;
			}
		}

		public static ImageSource PlayImage
		{
			get
			{
				if (CadImageCache272 == null)
				{
					CadImageCache272 = IconFactory.BuildIcon("Zenretia.UI;Component/Resources/Icons/Play.svg", true, 18, 18);
				}
				return CadImageCache272;
			}
		}

		public static ImageSource StepForwardImage
		{
			get
			{
				if (CadImageCache273 == null)
				{
					CadImageCache273 = IconFactory.BuildIcon("Zenretia.UI;Component/Resources/Icons/StepForward.svg", true, 18, 18);
				}
				return CadImageCache273;
			}
		}

		public static ImageSource SkipForwardImage
		{
			get
			{
				if (CadImageCache274 == null)
				{
					CadImageCache274 = IconFactory.BuildIcon("Zenretia.UI;Component/Resources/Icons/SkipForward.svg", true, 18, 18);
				}
				return CadImageCache274;
			}
		}

		public static ImageSource DesignLibraryCreateImage
		{
			get
			{
				if (CadImageCache275 == null)
				{
					CadImageCache275 = IconFactory.BuildIcon("Zenretia.UI;Component/Resources/Icons/DesignLibraryCreate.svg", true, 18, 18);
				}
				return CadImageCache275;
			}
		}

		public static ImageSource DesignLibraryImportImage
		{
			get
			{
				if (CadImageCache276 == null)
				{
					CadImageCache276 = IconFactory.BuildIcon("Zenretia.UI;Component/Resources/Icons/DesignLibraryImport.svg", true, 18, 18);
				}
				return CadImageCache276;
			}
		}

		public static ImageSource DesignLibraryExportImage
		{
			get
			{
				if (CadImageCache277 == null)
				{
					CadImageCache277 = IconFactory.BuildIcon("Zenretia.UI;Component/Resources/Icons/DesignLibraryExport.svg", true, 18, 18);
				}
				return CadImageCache277;
			}
		}

		public static ImageSource DesignLibraryViewImage
		{
			get
			{
				if (CadImageCache278 == null)
				{
					CadImageCache278 = IconFactory.BuildIcon("Zenretia.UI;Component/Resources/Icons/DesignLibraryView.svg", true, 18, 18);
				}
				return CadImageCache278;
			}
		}
	}
}
