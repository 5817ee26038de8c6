using System.Windows.Media;

namespace Zenretia.UI
{
    public static partial class PathIcons
    {
        #region Magify Icon
        public static ImageSource MagifyImage
        {
            get
            {
                if (CadImageCache041 is null)
                {
                    var freeze = EmbeddedArrayLoader.GetIntValue(1) != 0;
                    var resourcePath = Icons.Magify;
                    CadImageCache041 = IconFactory.BuildIcon(resourcePath, freeze, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
                }

                return CadImageCache041;
            }
        }
        #endregion
        #region ZenretiaCircleIcon Icon
        public static ImageSource ZenretiaCircleIconImage
        {
            get
            {
                if (CadImageCache042 is null)
                {
                    var freeze = EmbeddedArrayLoader.GetIntValue(1) != 0;
                    var resourcePath = Icons.ZenretiaCircleIcon;
                    CadImageCache042 = IconFactory.BuildIcon(resourcePath, freeze, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
                }

                return CadImageCache042;
            }
        }
        #endregion
        #region Account Icon
        public static ImageSource AccountImage
        {
            get
            {
                if (CadImageCache043 is null)
                {
                    var freeze = EmbeddedArrayLoader.GetIntValue(1) != 0;
                    var resourcePath = Icons.Account;
                    CadImageCache043 = IconFactory.BuildIcon(resourcePath, freeze, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
                }

                return CadImageCache043;
            }
        }
        #endregion
        #region Check Icon
        public static ImageSource CheckImage
        {
            get
            {
                if (CadImageCache044 is null)
                {
                    var freeze = EmbeddedArrayLoader.GetIntValue(1) != 0;
                    var resourcePath = Icons.Check;
                    CadImageCache044 = IconFactory.BuildIcon(resourcePath, freeze, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
                }

                return CadImageCache044;
            }
        }
        #endregion
        #region CheckboxMultiple Icon
        public static ImageSource CheckboxMultipleImage
        {
            get
            {
                if (CadImageCache045 is null)
                {
                    var freeze = EmbeddedArrayLoader.GetIntValue(1) != 0;
                    var resourcePath = Icons.CheckboxMultiple;
                    CadImageCache045 = IconFactory.BuildIcon(resourcePath, freeze, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
                }

                return CadImageCache045;
            }
        }
        #endregion
        #region CheckboxMultipleBlank Icon
        public static ImageSource CheckboxMultipleBlankImage
        {
            get
            {
                if (CadImageCache046 is null)
                {
                    var freeze = EmbeddedArrayLoader.GetIntValue(1) != 0;
                    var resourcePath = Icons.CheckboxMultipleBlank;
                    CadImageCache046 = IconFactory.BuildIcon(resourcePath, freeze, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
                }

                return CadImageCache046;
            }
        }
        #endregion
        #region BitmapImage Icon
        public static ImageSource BitmapImage
        {
            get
            {
                if (CadImageCache047 is null)
                {
                    var freeze = EmbeddedArrayLoader.GetIntValue(1) != 0;
                    var resourcePath = Icons.BitmapImage;
                    CadImageCache047 = IconFactory.BuildIcon(resourcePath, freeze, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
                }

                return CadImageCache047;
            }
        }
        #endregion
    }
}
