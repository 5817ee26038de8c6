/*
 * Reports whether a rectangle fits entirely inside the working area of any one connected screen.
 */
using System.Drawing;
using System.Windows;
using System.Windows.Forms;

internal static class ScreenHelper
{
    public static bool IsRectOnScreen(Rect rect)
    {
        var windowRect = new Rectangle((int)rect.Left, (int)rect.Top, (int)rect.Width, (int)rect.Height);
        var screens = Screen.AllScreens;
        foreach (var screen in screens)
        {
            var screenBounds = screen.WorkingArea;
            // A rectangle that straddles two monitors fits neither one alone, so it yields false.
            if (screenBounds.Contains(windowRect))
                return true;
        }
        return false;
    }
}
