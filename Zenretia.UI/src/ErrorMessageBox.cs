using System.Windows;

namespace Zenretia.UI;

public static class ErrorMessageBox
{
    public static void Show(string msg, string header, string title, string? stackTrace = null)
    {
        msg = msg.EscapeForXaml();

        var app = Application.Current.MainWindow;
        if (app is not null)
            _ = app.Focus();
        var sb = new System.Text.StringBuilder();
        _ = sb.AppendLine(header);
        
        if (!string.IsNullOrWhiteSpace(msg))
        {
            _ = sb.AppendLine(msg);

        }

        _ = MessageBox.Show(sb.ToString(), title, MessageBoxButton.OK, MessageBoxImage.Error);
    }
}
