using System;

namespace QuavoBex.Sales.Core.ServiceInterfaces
{
    /// <summary>
    /// Local notifications of the device: sending, receiving and opening them.
    /// </summary>
    public interface INotificationManager
    {
        Action<int> NotificationOpened { get; set; }
        event EventHandler NotificationReceived;
        void Initialize();
        void OpenNotification(string message);
        void ReceiveNotification(string title, string message);
        void SendNotification(string title, string message, DateTime? notifyTime = null);
    }
}
