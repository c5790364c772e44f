/*
 * Two order notification kinds with implicit values: Confirm is 0 and Reject is 1.
 */
namespace QuavoBex.Sales.Core.UIEnums
{
    public enum OrderNotificationtype
    {
        Confirm,
        Reject,
    }
}
