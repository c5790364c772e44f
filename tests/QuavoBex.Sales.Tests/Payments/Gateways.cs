using System.Net;
using System.Text.RegularExpressions;
using Checkout;
using PayPalCheckoutSdk.Core;
using QuavoBex.Sales.Api.Stub;
using QuavoBex.Sales.Core.Services;
using QuavoBex.Sales.Tests.Stub;
using Xunit;

namespace QuavoBex.Sales.Tests.Payments
{
    /// <summary>
    /// The payment tests share one stub backend, since the gateways' addresses are process-wide
    /// settings; tests of one collection do not run at the same time.
    /// </summary>
    [CollectionDefinition("Payments")]
    public class PaymentsCollection : ICollectionFixture<StubFixture>
    {
    }

    /// <summary>
    /// The gateways' settings and pages, as the tests use them.
    /// </summary>
    public static class Gateways
    {
        public const string SecretKey = "sk_test_demo";
        public const string PublishableKey = "pk_test_demo";

        private static readonly HttpClient Browser = new HttpClient();

        /// <summary>
        /// Points Stripe.net and the PayPal and Checkout.com SDK stand-ins at the stub's gateway
        /// stand-ins.
        /// </summary>
        public static void PointAt(StubServer stub)
        {
            StripePaymentService.ApiBase = new Uri(stub.BaseUrl, "gateways/stripe").AbsoluteUri;
            SandboxEnvironment.BaseUrl = new Uri(stub.BaseUrl, "gateways/paypal").AbsoluteUri;
            CheckoutApi.ApiUri = new Uri(stub.BaseUrl, "gateways/checkout-com").AbsoluteUri;
        }

        /// <summary>
        /// Opens a gateway page as the customer's browser would and gives where its "Return" link
        /// leads.
        /// </summary>
        public static async Task<string> ReturnLink(string pageUrl)
        {
            var html = await Browser.GetStringAsync(pageUrl);
            return WebUtility.HtmlDecode(Regex.Match(html, "id=\"return\" href=\"([^\"]*)\"").Groups[1].Value);
        }
    }
}
