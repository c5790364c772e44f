/*
 * Counts of notifications that succeeded and failed, plus an error message.
 */
namespace QuavoBex.Sales.Core.Dtos
{
    public class NotificationRequestResponse
    {
        public int FailureCount { get; set; }
        public int SuccessCount { get; set; }
        public string ErrorMessage { get; set; }
    }
}
