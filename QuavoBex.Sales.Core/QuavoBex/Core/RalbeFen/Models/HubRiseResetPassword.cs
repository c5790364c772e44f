/*
 * A request body that pairs a customer ID with the new password to set.
 */
namespace QuavoBex.Core.RalbeFen.Models
{
    public class HubRiseResetPassword
    {
        public int CustomerId { get; set; }
        public string NewPassword { get; set; }
    }
}
