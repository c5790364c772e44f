/*
 * Satisfies INotificationManager for the web client with no behaviour. Every method returns at
 * once, and NotificationReceived and NotificationOpened are not raised in this class.
 */
using System;
using QuavoBex.Sales.Core.ServiceInterfaces;

namespace QuavoBex.Sales.Web.Client.Common.Services
{
    public class WebNotificationManagerService : INotificationManager
    {
        public Action<int> NotificationOpened { get; set; }
        public event EventHandler NotificationReceived;

        public void Initialize()
        {
        }

        public void OpenNotification(string message)
        {
        }

        public void ReceiveNotification(string title, string message)
        {
        }

        public void SendNotification(string title, string message, DateTime? notifyTime = null)
        {
        }
    }
}
