namespace System.Windows;

public static class WindowEventExtensions
{
    public static void FirstContentRendered(this Window window, Action action)
    {
        EventHandler ceh = null;

        ceh = (d, e) =>
        {
            window.ContentRendered -= ceh;

            var handler = action;

            if (handler != null)
            {
                handler();
            }
        };

        window.ContentRendered += ceh;
    }
}
