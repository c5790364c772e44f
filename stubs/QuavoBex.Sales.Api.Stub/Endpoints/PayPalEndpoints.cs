// Stand-in for the PayPal Orders and Payments v2 API (the calls the PayPalCheckoutSdk stand-in makes). Billing stand-in: an order stays unapproved; only a test's call to StubStore.MarkPaid approves one.
using System.Globalization;
using System.Text;
using Newtonsoft.Json.Linq;

namespace QuavoBex.Sales.Api.Stub.Endpoints
{
    /// <summary>
    /// Under gateways/paypal, with an app's client id and secret (HTTP basic): v2/checkout/orders
    /// (its "approve" link is a page that cannot approve), v2/checkout/orders/{id}/authorize (only
    /// an approved order) and v2/payments/authorizations/{id}/capture.
    /// </summary>
    public static class PayPalEndpoints
    {
        public static void MapPayPalEndpoints(this WebApplication app)
        {
            var paypal = app.MapGroup("/gateways/paypal");

            paypal.MapPost("/v2/checkout/orders", async (HttpRequest request, StubStore store) =>
            {
                var body = await StubJson.ReadAsync<JObject>(request);
                var intent = (string)body["intent"];
                var amount = body.SelectToken("purchase_units[0].amount");
                // Any non-empty client id and secret pass here, unlike PayPal, which checks them
                // against an app.
                if (!HasCredentials(request))
                    return Results.Unauthorized();
                if ((intent != "AUTHORIZE" && intent != "CAPTURE") || !decimal.TryParse((string)amount?["value"], NumberStyles.Number, CultureInfo.InvariantCulture, out var value) || value <= 0)
                    return Unprocessable("INVALID_PARAMETER_VALUE");
                lock (store)
                {
                    var order = new GatewayPayment
                    {
                        Id = NewId(),
                        Gateway = "paypal",
                        Amount = (long)(value * 100),
                        Currency = (string)amount["currency_code"],
                        ManualCapture = true
                    };
                    store.GatewayPayments.Add(order);
                    // Only token is added to the return and cancel addresses, whereas PayPal's
                    // return address also carries PayerID.
                    var session = store.OpenCheckoutSession("ppa_", order.Id, WithToken((string)body.SelectToken("application_context.return_url"), order.Id), WithToken((string)body.SelectToken("application_context.cancel_url"), order.Id));
                    // The reply lists only the approve link, where PayPal's reply also gives a
                    // self link and others.
                    return StubJson.Reply(new
                    {
                        id = order.Id,
                        intent,
                        status = "CREATED",
                        links = new[] { new { href = HostedCheckoutEndpoints.PageUrl(request, session), rel = "approve", method = "GET" } }
                    }, StatusCodes.Status201Created);
                }
            });

            paypal.MapPost("/v2/checkout/orders/{id}/authorize", (string id, HttpRequest request, StubStore store) =>
            {
                lock (store)
                {
                    var order = store.GatewayPayments.FirstOrDefault(p => p.Id == id && p.Gateway == "paypal");
                    if (!HasCredentials(request))
                        return Results.Unauthorized();
                    if (order == null)
                        return Results.NotFound();
                    if (order.State != GatewayPaymentState.Authorized)
                        return Unprocessable(order.State == GatewayPaymentState.Unpaid ? "ORDER_NOT_APPROVED" : "ORDER_ALREADY_AUTHORIZED");
                    var authorization = new GatewayPayment
                    {
                        Id = NewId(),
                        Gateway = "paypal-authorization",
                        Amount = order.Amount,
                        Currency = order.Currency,
                        ManualCapture = true,
                        State = GatewayPaymentState.Authorized,
                        AuthorizedUtc = DateTime.UtcNow,
                        Reference = order.Id
                    };
                    store.GatewayPayments.Add(authorization);
                    order.State = GatewayPaymentState.Captured;
                    // The reply leaves out the amount, expiry time and links that PayPal gives
                    // with the authorization.
                    return StubJson.Reply(new
                    {
                        id = order.Id,
                        status = "COMPLETED",
                        purchase_units = new[] { new { payments = new { authorizations = new[] { new { id = authorization.Id, status = "CREATED" } } } } }
                    }, StatusCodes.Status201Created);
                }
            });

            paypal.MapPost("/v2/payments/authorizations/{id}/capture", (string id, HttpRequest request, StubStore store) =>
            {
                lock (store)
                {
                    var authorization = store.GatewayPayments.FirstOrDefault(p => p.Id == id && p.Gateway == "paypal-authorization");
                    if (!HasCredentials(request))
                        return Results.Unauthorized();
                    if (authorization == null)
                        return Results.NotFound();
                    if (authorization.State != GatewayPaymentState.Authorized)
                        return Unprocessable("AUTHORIZATION_ALREADY_CAPTURED");
                    // The request body is never read, so the whole amount is captured at once,
                    // unlike PayPal, which also takes a partial amount and further captures.
                    authorization.State = GatewayPaymentState.Captured;
                    authorization.CaptureId = NewId();
                    return StubJson.Reply(new { id = authorization.CaptureId, status = "COMPLETED" }, StatusCodes.Status201Created);
                }
            });
        }

        /// <summary>
        /// True when the call carries a client id and secret, neither empty.
        /// </summary>
        private static bool HasCredentials(HttpRequest request)
        {
            var header = request.Headers.Authorization.ToString();
            if (!header.StartsWith("Basic "))
                return false;
            var pair = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6))).Split(':', 2);
            return pair.Length == 2 && pair[0].Length > 0 && pair[1].Length > 0;
        }

        /// <summary>
        /// An id of 17 upper-case letters and digits, as PayPal's are.
        /// </summary>
        private static string NewId() => StubStore.NewGatewayId("").ToUpperInvariant().Substring(0, 17);

        /// <summary>
        /// The buyer comes back with the order's id as "token", e.g. https://shop/return?token=5O190127TN364715T.
        /// </summary>
        private static string WithToken(string url, string orderId) => url == null ? null : $"{url}{(url.Contains('?') ? '&' : '?')}token={orderId}";

        private static IResult Unprocessable(string issue)
        {
            return StubJson.Reply(new { name = "UNPROCESSABLE_ENTITY", details = new[] { new { issue } } }, StatusCodes.Status422UnprocessableEntity);
        }
    }
}
