using Notification.Wpf;
using System;
using Zenretia.Interface;

namespace Zenretia.Nest.Services
{
    public class NotificationService : INotificationService
    {
        private readonly NotificationManager notificationManager;

        public NotificationService()
        {
            notificationManager = new NotificationManager();
        }

        public void Show(string title, string message, Action onClick = null)
        {
            notificationManager.Show(title, message,
                Notification.Core.NotificationType.Information,
                expirationTime: TimeSpan.FromSeconds(3),
                onClick: onClick);

        }
    }
}
