namespace QuavoBex.Sales.Core.Models
{
    /// <summary>
    /// The payment gateway an account belongs to.
    /// </summary>
    public enum PaymentGatewayType : byte
    {
        Stripe = 1,
        PayPal = 2,
        Checkout = 3,
    }
}
