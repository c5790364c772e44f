/*
 * Identifies which customer has read which notification.
 */
namespace QuavoBex.Sales.Core.Dtos
{
    public class ReadNotificationDto
    {
        public int CustomerID { get; set; }
        public int NotificationID { get; set; }
    }
}
