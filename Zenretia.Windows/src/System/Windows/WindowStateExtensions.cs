using System.Text;

namespace System.Windows;

public static class WindowStateExtensions
{
    public static string GetWindowState(this Window window)
    {
        var properties = new StringBuilder();
        var rect = new Rect(window.Left, window.Top, window.Width, window.Height);
        if (!rect.IsEmpty)
        {
            properties.Append(rect.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }
        if (window.WindowState == WindowState.Maximized)
        {
            properties.Append("|max");
        }
        return properties.ToString();
    }

    public static void SetWindowState(this Window window, string source)
    {
        var stateArray = source.Split('|', StringSplitOptions.None);
        if (stateArray.Length > 0)
        {
            try
            {
                var rect = Rect.Parse(stateArray[0]);
                if (!rect.IsEmpty)
                {
                    window.Left = rect.Left;
                    window.Top = rect.Top;
                    window.Width = rect.Width;
                    window.Height = rect.Height;
                }
            }
            catch { }
        }
        if (stateArray.Length > 1)
        {
            try
            {
                if (stateArray[1] == "max")
                {
                    window.WindowState = WindowState.Maximized;
                }
            }
            catch { }
        }
    }

    public static void FitToScreen(this Window window)
    {
        if (window.Height > SystemParameters.VirtualScreenHeight)
        {
            window.Height = SystemParameters.VirtualScreenHeight;
        }
        if (window.Width > SystemParameters.VirtualScreenWidth)
        {
            window.Width = SystemParameters.VirtualScreenWidth;
        }
        if (window.Left < SystemParameters.VirtualScreenLeft)
        {
            window.Left = SystemParameters.VirtualScreenLeft;
        }
        if (window.Top < SystemParameters.VirtualScreenTop)
        {
            window.Top = SystemParameters.VirtualScreenTop;
        }
        if (window.Left + window.Width > SystemParameters.VirtualScreenWidth)
        {
            window.Left = SystemParameters.VirtualScreenWidth - window.Width;
        }
        if (window.Top + window.Height > SystemParameters.VirtualScreenHeight)
        {
            window.Top = SystemParameters.VirtualScreenHeight - window.Height;
        }
    }
}
