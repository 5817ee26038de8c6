using System.Windows.Media;

namespace Zenretia.UI
{
    public static partial class PathIcons
    {

        /// <summary>
        /// グレーディング
        /// </summary>
        public static ImageSource GradingImage
        {
            get
            {
                if (CadImageCache144 == null)
                {
                    CadImageCache144 = IconFactory.BuildIcon(
                        StringDecoder.Decrypt("", 61000),
                        EmbeddedArrayLoader.GetIntValue(1) != 0,
                        EmbeddedArrayLoader.GetDoubleValue(9),
                        EmbeddedArrayLoader.GetDoubleValue(10));
                }

                return CadImageCache144;
            }
        }
    }
}
