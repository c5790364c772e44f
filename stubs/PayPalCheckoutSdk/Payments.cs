// Stand-in for the PayPalCheckoutSdk package: the Payments v2 capture of an authorization.
namespace PayPalCheckoutSdk.Payments
{
    /// <summary>
    /// Captures the money an authorization holds.
    /// </summary>
    public class AuthorizationsCaptureRequest : PayPalHttp.HttpRequest
    {
        public AuthorizationsCaptureRequest(string authorizationId) : base($"/v2/payments/authorizations/{Uri.EscapeDataString(authorizationId)}/capture", HttpMethod.Post)
        {
        }
    }

    public class CaptureRequest
    {
    }

    public class Capture
    {
        public string Id { get; set; }
    }
}
