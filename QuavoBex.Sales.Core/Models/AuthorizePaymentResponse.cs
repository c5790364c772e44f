namespace QuavoBex.Sales.Core.Models
{
    /// <summary>
    /// A payment authorised at the gateway, and the page the customer must visit next, if any
    /// (such as a card check).
    /// </summary>
    public class AuthorizePaymentResponse
    {
        public string Id { get; set; }
        public string NextStepUrl { get; set; }
    }
}
