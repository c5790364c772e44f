// Stand-in for the PayPalCheckoutSdk package: the Orders v2 calls (create, authorize) and their bodies.
using System.Text.Json.Serialization;

namespace PayPalCheckoutSdk.Orders
{
    public class OrdersCreateRequest : PayPalHttp.HttpRequest
    {
        public OrdersCreateRequest() : base("/v2/checkout/orders", HttpMethod.Post)
        {
        }
    }

    /// <summary>
    /// Authorizes the payment of an order the buyer approved.
    /// </summary>
    public class OrdersAuthorizeRequest : PayPalHttp.HttpRequest
    {
        public OrdersAuthorizeRequest(string orderId) : base($"/v2/checkout/orders/{Uri.EscapeDataString(orderId)}/authorize", HttpMethod.Post)
        {
        }
    }

    public class OrderRequest
    {
        /// <summary>
        /// "CAPTURE" or "AUTHORIZE".
        /// </summary>
        [JsonPropertyName("intent")]
        public string CheckoutPaymentIntent { get; set; }
        public ApplicationContext ApplicationContext { get; set; }
        public List<PurchaseUnitRequest> PurchaseUnits { get; set; }
    }

    /// <summary>
    /// Where the buyer is sent back to after approving or cancelling.
    /// </summary>
    public class ApplicationContext
    {
        public string CancelUrl { get; set; }
        public string ReturnUrl { get; set; }
    }

    public class PurchaseUnitRequest
    {
        [JsonPropertyName("amount")]
        public AmountWithBreakdown AmountWithBreakdown { get; set; }
    }

    /// <summary>
    /// An amount as a decimal string, e.g. "12.50", in an upper-case currency.
    /// </summary>
    public class AmountWithBreakdown
    {
        public string CurrencyCode { get; set; }
        public string Value { get; set; }
    }

    public class AuthorizeRequest
    {
    }

    public class Order
    {
        public string Id { get; set; }
        public List<LinkDescription> Links { get; set; }
        public List<PurchaseUnit> PurchaseUnits { get; set; }
    }

    public class LinkDescription
    {
        public string Href { get; set; }
        public string Rel { get; set; }
    }

    public class PurchaseUnit
    {
        public PaymentCollection Payments { get; set; }
    }

    public class PaymentCollection
    {
        public List<Authorization> Authorizations { get; set; }
    }

    public class Authorization
    {
        public string Id { get; set; }
    }
}
