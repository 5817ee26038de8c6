using System.Windows.Media;

namespace Zenretia.UI
{
    public static partial class PathIcons
    {
        public static ImageSource LandmarkImage
        {
            get
            {
                return CadImageCache129 ??= IconFactory.BuildIcon(
                    DrawingHostImages.Landmark,
                    UI.Current.HighContrast,
                    UI.Current.AccentColor,
                    UI.Current.ForegroundColor
                    );
            }
        }

        public static ImageSource LandmarkApplyImage
        {
            get
            {
                return CadImageCache130 ??= IconFactory.BuildIcon(
                    DrawingHostImages.LandmarkApply,
                    UI.Current.HighContrast,
                    UI.Current.AccentColor,
                    UI.Current.ForegroundColor
                    );
            }
        }

        public static ImageSource POMDataImage
        {
            get
            {
                return CadImageCache131 ??= IconFactory.BuildIcon(
                    DrawingHostImages.IncomingData,
                    UI.Current.HighContrast,
                    UI.Current.AccentColor,
                    UI.Current.ForegroundColor
                    );
            }
        }
    }
}
