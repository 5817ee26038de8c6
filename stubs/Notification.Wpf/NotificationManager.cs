// Stand-in for Notification.Wpf's NotificationManager: shows a title and message in a small window at the screen's lower right.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Notification.Core;

namespace Notification.Wpf;

public class NotificationManager
{
    private readonly Dispatcher dispatcher;

    public NotificationManager(Dispatcher? dispatcher = null)
    {
        this.dispatcher = dispatcher ?? Application.Current?.Dispatcher ?? Dispatcher.CurrentDispatcher;
    }

    public void Show(string title, string message, NotificationType type = NotificationType.Information, string areaName = "",
        TimeSpan? expirationTime = null, Action? onClick = null)
    {
        dispatcher.Invoke(() =>
        {
            var panel = new StackPanel { Margin = new Thickness(12) };
            panel.Children.Add(new TextBlock { Text = title, FontWeight = FontWeights.Bold, TextWrapping = TextWrapping.Wrap });
            panel.Children.Add(new TextBlock { Text = message, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(0, 4, 0, 0) });
            var window = new Window
            {
                Title = title,
                Content = panel,
                Width = 320,
                SizeToContent = SizeToContent.Height,
                WindowStyle = WindowStyle.ToolWindow,
                ResizeMode = ResizeMode.NoResize,
                ShowInTaskbar = false,
                ShowActivated = false,
                Topmost = true,
            };
            window.Loaded += (_, _) =>
            {
                var area = SystemParameters.WorkArea;
                window.Left = area.Right - window.ActualWidth - 8;
                window.Top = area.Bottom - window.ActualHeight - 8;
            };
            window.MouseLeftButtonUp += (_, _) =>
            {
                window.Close();
                onClick?.Invoke();
            };
            var timer = new DispatcherTimer { Interval = expirationTime ?? TimeSpan.FromSeconds(5) };
            timer.Tick += (_, _) =>
            {
                timer.Stop();
                window.Close();
            };
            window.Closed += (_, _) => timer.Stop();
            window.Show();
            timer.Start();
        });
    }
}
