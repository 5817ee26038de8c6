using Notification.Core;
using Notification.Wpf;

namespace Zenretia.Nest;

/// <summary>
/// Shows the nesting run's errors and warnings as notifications.
/// </summary>
internal static class NotificationHelper
{
    public static void ShowError(string message, string title) => new NotificationManager().Show(title, message, NotificationType.Error);

    public static void ShowWarning(string message, string title) => new NotificationManager().Show(title, message, NotificationType.Warning);
}
