using System.Windows;
using System.Windows.Media;
using System.Windows.Resources;

namespace Zenretia.UI;

public static partial class PathIcons
{
    public static ImageSource DigitizingImage
    {
        get => CadImageCache015 ??= BitmapFrameHelpers.LoadBitmapImage(@"Images\keyboard.ico");
    }
}
