using System.Windows.Media;

namespace Zenretia.UI;

public static partial class PathIcons
{
    public static ImageSource ArcImage
    {
        get
        {
            ImageSource? resource = PathIcons.CadImageCache072;
            if (resource == null)
            {
                resource = IconFactory.BuildIcon("Zenretia.Properties.Resources.Arc_small.png", EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
                PathIcons.CadImageCache072 = resource;
            }
            return resource;
        }
    }

    public static ImageSource RoundCornerImage
    {
        get
        {
            ImageSource? resource = PathIcons.CadImageCache073;
            if (resource == null)
            {
                resource = IconFactory.BuildIcon("Zenretia.Properties.Resources.RoundCorner_small.png", EmbeddedArrayLoader.GetIntValue(1) != 0, EmbeddedArrayLoader.GetDoubleValue(9), EmbeddedArrayLoader.GetDoubleValue(10));
                PathIcons.CadImageCache073 = resource;
            }
            return resource;
        }
    }
}
