using System.Windows.Media;

namespace Zenretia.UI;

public static partial class PathIcons
{
    public static ImageSource GalleryVerticalImage
    {
        get
        {
            ImageSource imageSource = CadImageCache315;
            if ((object)imageSource == null)
            {
                imageSource = IconFactory.BuildIcon("<Viewbox><Canvas Width=\"16\" Height=\"16\">\n<Path Fill=\"{ThemeResource Brush.Icons.Main}\" Data=\"M2 5h12v-4c0-0.552-0.448-1-1-1h-10c-0.552 0-1 0.448-1 1v4z\"></Path>\n<Path Fill=\"{ThemeResource Brush.Icons.Main}\" Data=\"M5 7h6v7h-6z\"></Path>\n<Path Fill=\"{ThemeResource Brush.Icons.Main}\" Data=\"M2 7h2v5h-2v-4z\"></Path>\n<Path Fill=\"{ThemeResource Brush.Icons.Main}\" Data=\"M12 7h2v5h-2v-5z\"></Path>\n<Path Fill=\"{ThemeResource Brush.Icons.Main}\" Data=\"M1 13h14v2h-14z\"></Path>\n</Canvas></Viewbox>", EmbeddedArrayLoader.GetFlag(0) != 0, EmbeddedArrayLoader.GetSize(9), EmbeddedArrayLoader.GetSize(10));
                CadImageCache315 = imageSource;
            }
            return imageSource;
        }
    }
}
