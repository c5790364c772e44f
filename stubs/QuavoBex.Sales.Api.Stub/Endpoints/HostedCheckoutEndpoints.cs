// Stand-in for the payment gateways' pages (hosted checkout, card check, PayPal approval): a plain page that takes no payment.
using System.Globalization;
using System.Net;

namespace QuavoBex.Sales.Api.Stub.Endpoints
{
    /// <summary>
    /// GET gateways/pay/{id}: the page of a checkout session. It offers no way to pay; its
    /// "Return" link goes to the session's success URL once the payment is paid (only a test's
    /// call to StubStore.MarkPaid pays it), else to its cancel URL.
    /// </summary>
    public static class HostedCheckoutEndpoints
    {
        public static void MapHostedCheckoutEndpoints(this WebApplication app)
        {
            app.MapGet("/gateways/pay/{id}", (string id, StubStore store) =>
            {
                lock (store)
                {
                    var session = store.CheckoutSessions.FirstOrDefault(s => s.Id == id);
                    if (session == null)
                        return Results.NotFound();
                    var payment = store.GatewayPayments.First(p => p.Id == session.PaymentId);
                    var paid = store.IsPaid(id);
                    var state = paid ? "This payment is paid."
                        : session.Expired || payment.State == GatewayPaymentState.Canceled ? "This payment page has expired."
                        : "This is the payment gateways' stand-in: it takes no payments, so this payment stays unpaid.";
                    var html = $"<!DOCTYPE html><html><head><meta charset=\"utf-8\"><title>Payment</title></head><body>"
                        + $"<h1>Payment of {(payment.Amount / 100m).ToString("0.00", CultureInfo.InvariantCulture)} {WebUtility.HtmlEncode(payment.Currency?.ToUpperInvariant())}</h1>"
                        + $"<p id=\"state\">{state}</p>"
                        + $"<a id=\"return\" href=\"{WebUtility.HtmlEncode(paid ? session.SuccessUrl : session.CancelUrl)}\">Return</a></body></html>";
                    return Results.Content(html, "text/html");
                }
            });
        }

        /// <summary>
        /// The page's address on this server, e.g. http://127.0.0.1:5080/gateways/pay/cs_test_1f.
        /// </summary>
        public static string PageUrl(HttpRequest request, CheckoutSession session)
        {
            return $"{request.Scheme}://{request.Host}{request.PathBase}/gateways/pay/{session.Id}";
        }
    }
}
