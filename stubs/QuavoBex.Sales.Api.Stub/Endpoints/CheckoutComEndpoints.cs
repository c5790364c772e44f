// Stand-in for the Checkout.com API (the calls the CheckoutSDK stand-in makes): card tokens, payments and hosted payments. Billing stand-in: payments stay pending; only a test's call to StubStore.MarkPaid pays one.
using Newtonsoft.Json.Linq;

namespace QuavoBex.Sales.Api.Stub.Endpoints
{
    /// <summary>
    /// Under gateways/checkout-com, JSON in and out: tokens (with a public key, "pk_…"), and with
    /// a secret key ("sk_…") payments, payments/{id}, payments/{id}/captures, payments/{id}/voids
    /// and hosted-payments. A payment of 0 from a token verifies the card and stores it as a
    /// source of a customer; any other payment stays "Pending".
    /// </summary>
    public static class CheckoutComEndpoints
    {
        public static void MapCheckoutComEndpoints(this WebApplication app)
        {
            var checkout = app.MapGroup("/gateways/checkout-com");

            checkout.MapPost("/tokens", async (HttpRequest request, StubStore store) =>
            {
                var body = await StubJson.ReadAsync<JObject>(request);
                if (!HasKey(request, "pk_"))
                    return Results.Unauthorized();
                var card = StubStore.ReadCard((string)body["number"], (long?)body["expiry_month"] ?? 0, (long?)body["expiry_year"] ?? 0, (string)body["cvv"], out var error);
                if (card == null)
                    return Invalid(error);
                card.Id = StubStore.NewGatewayId("tok_");
                lock (store)
                {
                    store.GatewayCards.Add(card);
                }
                return StubJson.Reply(new { type = "card", token = card.Id, scheme = card.Brand, last4 = card.Last4, expiry_month = card.ExpMonth, expiry_year = card.ExpYear }, StatusCodes.Status201Created);
            });

            checkout.MapPost("/payments", async (HttpRequest request, StubStore store) =>
            {
                var body = await StubJson.ReadAsync<JObject>(request);
                var amount = (long?)body["amount"] ?? -1;
                lock (store)
                {
                    if (!HasKey(request))
                        return Results.Unauthorized();
                    var source = Source(store, body["source"] as JObject, (string)body.SelectToken("customer.id"), (string)body.SelectToken("customer.email"));
                    if (source == null || amount < 0 || string.IsNullOrEmpty((string)body["currency"]))
                        return Invalid(source == null ? "source_invalid" : "amount_or_currency_invalid");
                    var payment = new GatewayPayment
                    {
                        Id = StubStore.NewGatewayId("pay_"),
                        Gateway = "checkout",
                        Amount = amount,
                        Currency = (string)body["currency"],
                        CustomerId = source.CustomerId,
                        PaymentMethodId = source.Id,
                        ManualCapture = (bool?)body["capture"] == false,
                        Reference = (string)body["reference"]
                    };
                    // Only a zero-amount payment settles here, as "Card Verified". Any other
                    // payment stays Pending with 202. Checkout.com instead processes a card
                    // payment at once and usually answers 201 with Authorized, Captured or
                    // Declined.
                    if (amount == 0)
                    {
                        payment.State = GatewayPaymentState.Captured;
                        payment.AuthorizedUtc = DateTime.UtcNow;
                    }
                    store.GatewayPayments.Add(payment);
                    return StubJson.Reply(Payment(payment), amount == 0 ? StatusCodes.Status201Created : StatusCodes.Status202Accepted);
                }
            });

            checkout.MapGet("/payments/{id}", (string id, HttpRequest request, StubStore store) =>
            {
                lock (store)
                {
                    var payment = store.GatewayPayments.FirstOrDefault(p => p.Id == id && p.Gateway == "checkout");
                    if (!HasKey(request))
                        return Results.Unauthorized();
                    return payment == null ? Results.NotFound() : StubJson.Reply(Payment(payment));
                }
            });

            checkout.MapPost("/payments/{id}/captures", (string id, HttpRequest request, StubStore store) =>
                Act(request, store, id, p => p.State == GatewayPaymentState.Authorized, GatewayPaymentState.Captured));

            checkout.MapPost("/payments/{id}/voids", (string id, HttpRequest request, StubStore store) =>
                Act(request, store, id, p => p.State == GatewayPaymentState.Unpaid || p.State == GatewayPaymentState.Authorized, GatewayPaymentState.Canceled));

            checkout.MapPost("/hosted-payments", async (HttpRequest request, StubStore store) =>
            {
                var body = await StubJson.ReadAsync<JObject>(request);
                lock (store)
                {
                    if (!HasKey(request))
                        return Results.Unauthorized();
                    if (((long?)body["amount"] ?? 0) <= 0 || string.IsNullOrEmpty((string)body["currency"]) || string.IsNullOrEmpty((string)body["success_url"]) || string.IsNullOrEmpty((string)body["cancel_url"]))
                        return Invalid("request_invalid");
                    var payment = new GatewayPayment
                    {
                        Id = StubStore.NewGatewayId("pay_"),
                        Gateway = "checkout",
                        Amount = (long)body["amount"],
                        Currency = (string)body["currency"],
                        ManualCapture = (bool?)body["capture"] == false
                    };
                    store.GatewayPayments.Add(payment);
                    var session = store.OpenCheckoutSession("hpp_", payment.Id, (string)body["success_url"], (string)body["cancel_url"], (string)body.SelectToken("customer.email"));
                    return StubJson.Reply(new { id = session.Id, payment_id = payment.Id, redirect_url = HostedCheckoutEndpoints.PageUrl(request, session) }, StatusCodes.Status201Created);
                }
            });
        }

        /// <summary>
        /// The stored card a payment's source names: a stored source by its id, or a card token,
        /// which is used up and stored as a source of the named customer or of a new one.
        /// </summary>
        private static GatewayCard Source(StubStore store, JObject source, string customerId, string email)
        {
            if ((string)source?["type"] == "id")
                return store.GatewayCards.FirstOrDefault(c => c.Id == (string)source["id"] && c.Id.StartsWith("src_"));
            var token = store.GatewayCards.FirstOrDefault(c => c.Id == (string)source?["token"] && c.Id.StartsWith("tok_"));
            if ((string)source?["type"] != "token" || token == null || (customerId != null && !store.GatewayCustomers.Any(c => c.Id == customerId)))
                return null;
            if (customerId == null)
            {
                customerId = StubStore.NewGatewayId("cus_");
                store.GatewayCustomers.Add(new GatewayCustomer { Id = customerId, Email = email });
            }
            store.GatewayCards.Remove(token);
            var stored = new GatewayCard { Id = StubStore.NewGatewayId("src_"), Brand = token.Brand, Last4 = token.Last4, ExpMonth = token.ExpMonth, ExpYear = token.ExpYear, CustomerId = customerId };
            store.GatewayCards.Add(stored);
            return stored;
        }

        /// <summary>
        /// Moves a payment to a new state when its state allows it, and answers with the action's id.
        /// </summary>
        private static IResult Act(HttpRequest request, StubStore store, string id, Func<GatewayPayment, bool> allowed, GatewayPaymentState state)
        {
            lock (store)
            {
                var payment = store.GatewayPayments.FirstOrDefault(p => p.Id == id && p.Gateway == "checkout");
                if (!HasKey(request))
                    return Results.Unauthorized();
                if (payment == null)
                    return Results.NotFound();
                if (!allowed(payment))
                    return StubJson.Reply(new { error_type = "action_not_allowed", status = Status(payment) }, StatusCodes.Status403Forbidden);
                payment.State = state;
                payment.CaptureId = StubStore.NewGatewayId("act_");
                return StubJson.Reply(new { action_id = payment.CaptureId }, StatusCodes.Status202Accepted);
            }
        }

        /// <summary>
        /// This stub accepts any Authorization header that merely starts with the prefix.
        /// Checkout.com answers 401 to a key it does not recognise, whatever the key's prefix.
        /// </summary>
        private static bool HasKey(HttpRequest request, string prefix = "sk_")
        {
            return request.Headers.Authorization.ToString().StartsWith(prefix);
        }

        private static IResult Invalid(string code)
        {
            return StubJson.Reply(new { error_type = "request_invalid", error_codes = new[] { code } }, StatusCodes.Status422UnprocessableEntity);
        }

        private static string Status(GatewayPayment payment)
        {
            return payment.State switch
            {
                GatewayPaymentState.Captured => payment.Amount == 0 ? "Card Verified" : "Captured",
                GatewayPaymentState.Authorized => "Authorized",
                GatewayPaymentState.Canceled => "Voided",
                _ => "Pending"
            };
        }

        private static object Payment(GatewayPayment payment)
        {
            var approved = payment.State == GatewayPaymentState.Authorized || payment.State == GatewayPaymentState.Captured;
            return new
            {
                id = payment.Id,
                status = Status(payment),
                approved,
                amount = payment.Amount,
                currency = payment.Currency,
                reference = payment.Reference,
                response_code = approved ? "10000" : null,
                response_summary = approved ? "Approved" : null,
                authorized_on = payment.AuthorizedUtc,
                source = payment.PaymentMethodId == null ? null : new { type = "card", id = payment.PaymentMethodId },
                customer = payment.CustomerId == null ? null : new { id = payment.CustomerId }
            };
        }
    }
}
