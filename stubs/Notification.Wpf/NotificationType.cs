// Stand-in for Notification.Wpf's NotificationType: the kind of a notification.
namespace Notification.Core;

public enum NotificationType
{
    Information,
    Warning,
    Error,
}
