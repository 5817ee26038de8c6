using System.Windows.Media;

namespace Zenretia.UI
{
    public static partial class PathIcons
    {
        public static ImageSource Trash2MoveImage
        {
            get
            {
                return ResourceAccess.GetDrawingImage("Trash2MoveIcon");
            }
        }
    }
}
