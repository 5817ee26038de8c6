using System.Windows.Media;


namespace Zenretia.UI
{
    public static partial class PathIcons
    {
        public static ImageSource ArrowRightImage
        {
            get
            {
                ImageSource image = CadImageCache325;
                if (image == null)
                {
                    image = IconFactory.BuildIcon(
                        "M204-400v-160h552L572-744l124-136 320 320-320 320-124-136 184-184H204Z",
                        EmbeddedArrayLoader.GetIntValue(0) != 0,
                        EmbeddedArrayLoader.GetDoubleValue(9),
                        EmbeddedArrayLoader.GetDoubleValue(10));
                    CadImageCache325 = image;
                }
                return image;
            }
        }
    }
}
