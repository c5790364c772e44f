namespace QuavoBex.Sales.Core.Classes
{
    /// <summary>
    /// A verification code sent to a customer's email or phone, or a request to send one.
    /// </summary>
    public class VerificationData
    {
        public string CustomerEmail { get; set; }
        public string CustomerPhone { get; set; }
        public RegistrationConfirmationMethod VerifyMethod { get; set; }
        public string Code { get; set; }
    }
}
