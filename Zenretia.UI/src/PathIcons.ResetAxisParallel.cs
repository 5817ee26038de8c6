using System.Windows.Media;
using Zenretia.Common.UI;

namespace Zenretia.UI
{
    //-----------------------------------'t--------------------------------------------
    // PathIcons
    //-----------------------------------t--------------------------------------------
    public static partial class PathIcons
    {
        //-------------------------------t----------------------------------------
        // ResetAxisImage
        //-------------------------------t----------------------------------------
        public static ImageSource ResetAxisImage
        {
            get
            {
                return
                   GeometryHelper.CreateIcon(PathGeometryIcon.ResetAxis,
                   VisualTool.IsDarkTheme, PenLineCap.Round, PenLineJoin.Round);
            }
        }
        //-------------------------------t----------------------------------------
        // ParallelGradingImage
        //-------------------------------t----------------------------------------
        public static ImageSource ParallelGradingImage
        {
            get
            {
                return
                   GeometryHelper.CreateIcon(PathGeometryIcon.ParallelGrading,
                   VisualTool.IsDarkTheme, PenLineCap.Round, PenLineJoin.Round);
            }
        }
    }
}
