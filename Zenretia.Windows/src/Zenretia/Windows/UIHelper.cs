using System.Windows.Input;

namespace Zenretia.Windows;

public static class UIHelper
{
    /// <summary>
    /// Lets the mouse wheel through to the control only while <paramref name="isPassedOn"/> holds; otherwise the wheel is consumed here.
    /// </summary>
    public static void OnMouseWheelConsumed(MouseWheelEventArgs e, bool isPassedOn)
    {
        if (!isPassedOn)
            e.Handled = true;
    }
}
