using System.Windows.Media;

namespace Zenretia.UI
{
    public static partial class PathIcons
    {
        #region Methods
        #region Public methods

        #region RuleApplyImage
        public static ImageSource RuleApplyImage => CadImageCache152 ?? (CadImageCache152 = PathIcon("M 10,0 L 0,30 h 7.5 L 10,20 C 20,25 32.5,20 32.5,20 L 40,0 Z"));
        #endregion

        #endregion
        #endregion
    }
}
