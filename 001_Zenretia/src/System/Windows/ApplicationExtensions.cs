using System;
using System.Windows;

namespace System.Windows
{
    public static class ApplicationExtensions
    {
        public static void ShowException(this Application app, Exception ex)
        {
            app.Dispatcher.Invoke(() =>
            {
                var topWindow = app?.MainWindow;

                var message = $"{ex.Message}";

                if (topWindow != null)
                {
                    MessageBox.Show(topWindow, message, "Error");
                }
                else
                {
                    MessageBox.Show(message, "Error");
                }
            });
        }
    }
}
