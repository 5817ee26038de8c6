using System.Windows.Media;

namespace Zenretia.UI
{
    public static partial class PathIcons
    {
        public static ImageSource AlignEndHorizontalImage
        {
            get { return (CadImageCache290 ?? (CadImageCache290 = IconFactory.BuildIcon("m5.875 15.05q-.54-.18-.855-.53-.315-.35-.315-.9v-12.2q0-.215.097-.498.098-.282.243-.422.4-.455 1.154-.455.753 0 1.103.4.15.16.25.455.1.295.1.52v12.2q0 .55-.32.9t-.86.53q-.23.09-.53.09-.3 0-.53-.09m8.3 0q-.54-.18-.86-.53-.32-.35-.32-.9v-12.2q0-.215.108-.498.108-.282.242-.422.35-.455 1.165-.455.4 0 .722.13.323.13.473.325.25.3.35.595.1.295.1.52v12.2q0 .55-.32.9-.32.35-.86.53-.23.09-.53.09-.3 0-.53-.09", EmbeddedArrayLoader.GetIntValue(0) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10)))); }
        }
    }
}
