// Stand-in for the Stripe API (the calls StripePaymentService makes through Stripe.net): payment methods, customers, payment intents, checkout sessions. Billing stand-in: intents stay unpaid; only a test's call to StubStore.MarkPaid pays one.
using System.Globalization;

namespace QuavoBex.Sales.Api.Stub.Endpoints
{
    /// <summary>
    /// Under gateways/stripe/v1, form bodies in and Stripe's JSON out: payment_methods (a
    /// publishable key may create one), payment_methods/{id}/attach and /detach, customers,
    /// payment_intents, payment_intents/{id} (expand latest_charge), /confirm, /capture, /cancel,
    /// checkout/sessions and checkout/sessions/{id}/expire. Every call needs a secret key
    /// ("Bearer sk_…"). Confirming sends the customer to a card-check page that cannot be passed.
    /// </summary>
    public static class StripeEndpoints
    {
        public static void MapStripeEndpoints(this WebApplication app)
        {
            var stripe = app.MapGroup("/gateways/stripe/v1");

            stripe.MapPost("/payment_methods", async (HttpRequest request, StubStore store) =>
            {
                var form = await request.ReadFormAsync();
                if (!HasKey(request, "pk_"))
                    return Unauthorized();
                if (form["type"] != "card")
                    return Error(400, "invalid_request_error", "parameter_invalid_empty", "Only card payment methods are supported.");
                var card = StubStore.ReadCard(form["card[number]"], Long(form["card[exp_month]"]), Long(form["card[exp_year]"]), form["card[cvc]"], out var error);
                if (card == null)
                    return Error(402, "card_error", error, $"The card was declined: {error}.");
                card.Id = StubStore.NewGatewayId("pm_");
                lock (store)
                {
                    store.GatewayCards.Add(card);
                    return StubJson.Reply(PaymentMethod(card));
                }
            });

            stripe.MapPost("/payment_methods/{id}/attach", async (string id, HttpRequest request, StubStore store) =>
            {
                var form = await request.ReadFormAsync();
                lock (store)
                {
                    var card = store.GatewayCards.FirstOrDefault(c => c.Id == id);
                    var customer = store.GatewayCustomers.FirstOrDefault(c => c.Id == form["customer"]);
                    if (!HasKey(request))
                        return Unauthorized();
                    if (card == null || customer == null)
                        return Missing();
                    card.CustomerId = customer.Id;
                    return StubJson.Reply(PaymentMethod(card));
                }
            });

            stripe.MapPost("/payment_methods/{id}/detach", (string id, HttpRequest request, StubStore store) =>
            {
                lock (store)
                {
                    var card = store.GatewayCards.FirstOrDefault(c => c.Id == id);
                    if (!HasKey(request))
                        return Unauthorized();
                    if (card?.CustomerId == null)
                        return card == null ? Missing() : Error(400, "invalid_request_error", "payment_method_unexpected_state", "The payment method is not attached to a customer.");
                    card.CustomerId = null;
                    return StubJson.Reply(PaymentMethod(card));
                }
            });

            stripe.MapPost("/customers", async (HttpRequest request, StubStore store) =>
            {
                var form = await request.ReadFormAsync();
                lock (store)
                {
                    var card = store.GatewayCards.FirstOrDefault(c => c.Id == form["payment_method"]);
                    if (!HasKey(request))
                        return Unauthorized();
                    if (!string.IsNullOrEmpty(form["payment_method"]) && card == null)
                        return Missing();
                    var customer = new GatewayCustomer { Id = StubStore.NewGatewayId("cus_"), Email = form["email"], Name = form["name"] };
                    store.GatewayCustomers.Add(customer);
                    if (card != null)
                        card.CustomerId = customer.Id;
                    return StubJson.Reply(new { id = customer.Id, @object = "customer", email = customer.Email, name = customer.Name });
                }
            });

            stripe.MapPost("/payment_intents", async (HttpRequest request, StubStore store) =>
            {
                var form = await request.ReadFormAsync();
                lock (store)
                {
                    if (!HasKey(request))
                        return Unauthorized();
                    // Any positive amount passes here, while Stripe also enforces a minimum charge
                    // per currency. A confirm=true field is ignored, so the intent is never
                    // confirmed when it is created, unlike in Stripe.
                    if (Long(form["amount"]) <= 0 || string.IsNullOrEmpty(form["currency"]))
                        return Error(400, "invalid_request_error", "parameter_missing", "An amount and a currency are required.");
                    if ((!string.IsNullOrEmpty(form["customer"]) && !store.GatewayCustomers.Any(c => c.Id == form["customer"]))
                        || (!string.IsNullOrEmpty(form["payment_method"]) && !store.GatewayCards.Any(c => c.Id == form["payment_method"])))
                        return Missing();
                    var payment = new GatewayPayment
                    {
                        Id = StubStore.NewGatewayId("pi_"),
                        Gateway = "stripe",
                        Amount = Long(form["amount"]),
                        Currency = form["currency"],
                        CustomerId = NullIfEmpty(form["customer"]),
                        PaymentMethodId = NullIfEmpty(form["payment_method"]),
                        ManualCapture = form["capture_method"] == "manual"
                    };
                    store.GatewayPayments.Add(payment);
                    return StubJson.Reply(Intent(request, store, payment));
                }
            });

            stripe.MapGet("/payment_intents/{id}", (string id, HttpRequest request, StubStore store) =>
            {
                lock (store)
                {
                    var payment = Payment(store, id);
                    if (!HasKey(request))
                        return Unauthorized();
                    return payment == null ? Missing() : StubJson.Reply(Intent(request, store, payment, request.Query.Any(q => q.Key.StartsWith("expand") && q.Value == "latest_charge")));
                }
            });

            stripe.MapPost("/payment_intents/{id}/confirm", async (string id, HttpRequest request, StubStore store) =>
            {
                var form = await request.ReadFormAsync();
                return Change(request, store, id, p => p.State == GatewayPaymentState.Unpaid && p.PaymentMethodId != null, p =>
                {
                    // The issuer asks for a card check, which the stand-in's page cannot pass.
                    p.Confirmed = true;
                    if (!string.IsNullOrEmpty(form["return_url"]))
                        store.OpenCheckoutSession("3ds_", p.Id, form["return_url"], form["return_url"]);
                });
            });

            // Any amount_to_capture sent is ignored here, so the whole amount is captured. Stripe
            // can capture less than the authorized amount.
            stripe.MapPost("/payment_intents/{id}/capture", (string id, HttpRequest request, StubStore store) =>
                Change(request, store, id, p => p.State == GatewayPaymentState.Authorized, p => p.State = GatewayPaymentState.Captured));

            stripe.MapPost("/payment_intents/{id}/cancel", (string id, HttpRequest request, StubStore store) =>
                Change(request, store, id, p => p.State == GatewayPaymentState.Unpaid || p.State == GatewayPaymentState.Authorized, p => p.State = GatewayPaymentState.Canceled));

            stripe.MapPost("/checkout/sessions", async (HttpRequest request, StubStore store) =>
            {
                var form = await request.ReadFormAsync();
                long total = 0;
                for (var i = 0; form.ContainsKey($"line_items[{i}][quantity]"); i++)
                    total += Long(form[$"line_items[{i}][price_data][unit_amount]"]) * Long(form[$"line_items[{i}][quantity]"]);
                lock (store)
                {
                    if (!HasKey(request))
                        return Unauthorized();
                    // This stub requires a cancel_url, which is optional in Stripe. It also
                    // rejects every mode but payment, which Stripe does not. A line item that
                    // names a price id instead of price_data adds 0 to the total here, so such a
                    // session is refused.
                    if (form["mode"] != "payment" || total <= 0 || string.IsNullOrEmpty(form["success_url"]) || string.IsNullOrEmpty(form["cancel_url"]))
                        return Error(400, "invalid_request_error", "parameter_missing", "A payment mode, line items with prices, a success_url and a cancel_url are required.");
                    var payment = new GatewayPayment
                    {
                        Id = StubStore.NewGatewayId("pi_"),
                        Gateway = "stripe",
                        Amount = total,
                        Currency = form["line_items[0][price_data][currency]"],
                        ManualCapture = form["payment_intent_data[capture_method]"] == "manual"
                    };
                    store.GatewayPayments.Add(payment);
                    var session = store.OpenCheckoutSession("cs_test_", payment.Id, form["success_url"], form["cancel_url"], NullIfEmpty(form["customer_email"]));
                    return StubJson.Reply(Session(request, store, session));
                }
            });

            stripe.MapPost("/checkout/sessions/{id}/expire", (string id, HttpRequest request, StubStore store) =>
            {
                lock (store)
                {
                    var session = store.CheckoutSessions.FirstOrDefault(s => s.Id == id && s.Id.StartsWith("cs_"));
                    if (!HasKey(request))
                        return Unauthorized();
                    if (session == null)
                        return Missing();
                    var payment = Payment(store, session.PaymentId);
                    if (session.Expired || payment.State != GatewayPaymentState.Unpaid)
                        return Error(400, "invalid_request_error", "checkout_session_unexpected_state", "Only an open session can be expired.");
                    session.Expired = true;
                    payment.State = GatewayPaymentState.Canceled;
                    return StubJson.Reply(Session(request, store, session));
                }
            });
        }

        /// <summary>
        /// The call's API key is a secret key, or else one that starts with the other prefix
        /// given.
        /// </summary>
        private static bool HasKey(HttpRequest request, string alsoAllowed = "sk_")
        {
            var header = request.Headers.Authorization.ToString();
            return header.StartsWith("Bearer sk_") || header.StartsWith("Bearer " + alsoAllowed);
        }

        /// <summary>
        /// Changes an intent when it is in a state that allows it, and replies with it.
        /// </summary>
        private static IResult Change(HttpRequest request, StubStore store, string id, Func<GatewayPayment, bool> allowed, Action<GatewayPayment> change)
        {
            lock (store)
            {
                var payment = Payment(store, id);
                if (!HasKey(request))
                    return Unauthorized();
                if (payment == null)
                    return Missing();
                if (!allowed(payment))
                    return Error(400, "invalid_request_error", "payment_intent_unexpected_state", $"This PaymentIntent's status is {Status(payment)}.");
                change(payment);
                return StubJson.Reply(Intent(request, store, payment));
            }
        }

        private static GatewayPayment Payment(StubStore store, string id)
        {
            return store.GatewayPayments.FirstOrDefault(p => p.Id == id && p.Gateway == "stripe");
        }

        private static string Status(GatewayPayment payment)
        {
            return payment.State switch
            {
                GatewayPaymentState.Authorized => "requires_capture",
                GatewayPaymentState.Captured => "succeeded",
                GatewayPaymentState.Canceled => "canceled",
                _ => payment.PaymentMethodId == null ? "requires_payment_method" : payment.Confirmed ? "requires_action" : "requires_confirmation"
            };
        }

        private static object Intent(HttpRequest request, StubStore store, GatewayPayment payment, bool expandCharge = false)
        {
            var check = store.CheckoutSessions.LastOrDefault(s => s.PaymentId == payment.Id && s.Id.StartsWith("3ds_"));
            var charge = payment.ChargeId == null ? null
                : expandCharge ? new { id = payment.ChargeId, @object = "charge", amount = payment.Amount, currency = payment.Currency, created = Unix(payment.AuthorizedUtc.Value), captured = payment.State == GatewayPaymentState.Captured }
                : (object)payment.ChargeId;
            // When an intent was confirmed without a return_url, the status is requires_action but
            // next_action stays null here. Stripe gives a next_action whenever the status is
            // requires_action.
            return new
            {
                id = payment.Id,
                @object = "payment_intent",
                amount = payment.Amount,
                currency = payment.Currency,
                customer = payment.CustomerId,
                payment_method = payment.PaymentMethodId,
                capture_method = payment.ManualCapture ? "manual" : "automatic",
                created = Unix(payment.Created),
                status = Status(payment),
                latest_charge = charge,
                next_action = Status(payment) != "requires_action" || check == null ? null
                    : new { type = "redirect_to_url", redirect_to_url = new { url = HostedCheckoutEndpoints.PageUrl(request, check), return_url = check.SuccessUrl } }
            };
        }

        private static object Session(HttpRequest request, StubStore store, CheckoutSession session)
        {
            var payment = Payment(store, session.PaymentId);
            // The url is kept once the session is paid, whereas Stripe gives a url only while the
            // session is open.
            return new
            {
                id = session.Id,
                @object = "checkout.session",
                mode = "payment",
                url = session.Expired ? null : HostedCheckoutEndpoints.PageUrl(request, session),
                payment_intent = session.PaymentId,
                status = session.Expired ? "expired" : store.IsPaid(session.Id) ? "complete" : "open",
                payment_status = store.IsPaid(session.Id) ? "paid" : "unpaid",
                amount_total = payment.Amount,
                currency = payment.Currency,
                customer_email = session.CustomerEmail,
                success_url = session.SuccessUrl,
                cancel_url = session.CancelUrl
            };
        }

        private static object PaymentMethod(GatewayCard card)
        {
            return new
            {
                id = card.Id,
                @object = "payment_method",
                type = "card",
                customer = card.CustomerId,
                card = new { brand = card.Brand, last4 = card.Last4, exp_month = card.ExpMonth, exp_year = card.ExpYear }
            };
        }

        private static IResult Error(int status, string type, string code, string message)
        {
            return StubJson.Reply(new { error = new { type, code, message } }, status);
        }

        private static IResult Unauthorized() => Error(401, "invalid_request_error", null, "Invalid API Key provided.");

        private static IResult Missing() => Error(404, "invalid_request_error", "resource_missing", "No such object.");

        private static long Long(string value) => long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var number) ? number : 0;

        private static long Unix(DateTime utc) => new DateTimeOffset(utc, TimeSpan.Zero).ToUnixTimeSeconds();

        private static string NullIfEmpty(string value) => string.IsNullOrEmpty(value) ? null : value;
    }
}
