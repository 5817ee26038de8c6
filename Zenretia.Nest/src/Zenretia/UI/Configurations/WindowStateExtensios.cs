/*
 * Copies a WPF window's bounds and state into a WindowSettings object and back again, so the
 * output of SaveWindowState feeds RestoreWindowState. Restoring first checks the saved rectangle
 * against the screen working areas.
 */
using Zenretia.Nest.Messages;
using System.Windows;

namespace Zenretia.UI.Configurations;

public static class WindowStateExtensios
{
    public static void SaveWindowState(this Window window, WindowSettings settings)
    {
        if (window.WindowState == WindowState.Normal)
        {
            settings.Left = window.Left;
            settings.Top = window.Top;
            settings.Width = window.Width;
            settings.Height = window.Height;
        }
        else
        {
            // When the window is maximized or minimized, RestoreBounds holds its normal-size
            // rectangle, so the saved size is the one the window returns to.
            var rect = window.RestoreBounds;
            settings.Left = rect.Left;
            settings.Top = rect.Top;
            settings.Width = rect.Width;
            settings.Height = rect.Height;
        }
        settings.WindowState = window.WindowState.ToString();
    }

    public static void RestoreWindowState(this Window window, WindowSettings settings)
    {
        // 检查是否存在有效的窗口位置设置
        if (settings.Width < 2 || settings.Height < 2)
        {
            // A Width or Height below 2, such as zero on fresh settings, leaves the window
            // untouched, including its state.
            return;
        }

        var rect = new Rect(settings.Left, settings.Top, settings.Width, settings.Height);
        if (ScreenHelper.IsRectOnScreen(rect))
        {
            window.Left = rect.Left;
            window.Top = rect.Top;
            window.Width = rect.Width;
            window.Height = rect.Height;
        }
        else
        {
            // Off-screen bounds are ignored and the window is centred instead; this only affects a
            // window that has not yet been shown.
            window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }
        // 恢复窗口状态
        if (Enum.TryParse(settings.WindowState, out WindowState storeState))
        {
            // A saved Minimized state reopens as Normal, so the window does not come back hidden.
            window.WindowState = storeState == WindowState.Minimized ? WindowState.Normal : storeState;
        }
    }
}
