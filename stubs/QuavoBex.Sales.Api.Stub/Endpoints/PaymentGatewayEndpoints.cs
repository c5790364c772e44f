// Stand-in for the product's backend REST API: the payment gateway accounts, and the billing stand-in's test checkout, which stays unpaid.
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Models;
using static QuavoBex.Sales.Api.Stub.Endpoints.BackOfficeEndpoints;

namespace QuavoBex.Sales.Api.Stub.Endpoints
{
    /// <summary>
    /// PaymentGateways/GetPaymentGatewayAccountListBySystemID (unarchived), GetPaymentGatewayAccountByID?paymentGatewayAccountID=,
    /// InsertPaymentGatewayAccount and UpdatePaymentGatewayAccount (a publishable key is required),
    /// ArchivePaymentGatewayAccount?paymentGatewayAccountID= and CreateCheckoutUrlForTest (an
    /// account body: a test checkout of 1.00 on the billing stand-in's page, gateways/pay/{id};
    /// no URL when the gateway would refuse the key). No payment is taken: the page answers
    /// unpaid.
    /// </summary>
    public static class PaymentGatewayEndpoints
    {
        public static void MapPaymentGatewayEndpoints(this RouteGroupBuilder system)
        {
            system.MapGet("/PaymentGateways/GetPaymentGatewayAccountListBySystemID", (int systemId, StubStore store) =>
            {
                lock (store)
                {
                    return StubJson.Reply(store.PaymentGatewayAccounts.Where(a => a.SystemID == systemId && !a.IsArchived).ToList());
                }
            });

            system.MapGet("/PaymentGateways/GetPaymentGatewayAccountByID", (int systemId, int paymentGatewayAccountID, StubStore store) =>
            {
                lock (store)
                {
                    var account = Find(store, systemId, paymentGatewayAccountID);
                    return account == null ? Results.NotFound() : StubJson.Reply(account);
                }
            });

            system.MapPost("/PaymentGateways/InsertPaymentGatewayAccount", async (int systemId, HttpRequest request, StubStore store) =>
            {
                var sent = await StubJson.ReadAsync<PaymentGatewayAccount>(request);
                if (string.IsNullOrWhiteSpace(sent?.PublishableKey))
                    return Answer(false, "A publishable key is required.");
                lock (store)
                {
                    sent.SystemID = systemId;
                    sent.IsArchived = false;
                    sent.PaymentGatewayAccountID = StubStore.NextId(store.PaymentGatewayAccounts, a => a.PaymentGatewayAccountID);
                    store.PaymentGatewayAccounts.Add(sent);
                    return Answer(true, sent.PaymentGatewayAccountID.ToString());
                }
            });

            system.MapPost("/PaymentGateways/UpdatePaymentGatewayAccount", async (int systemId, HttpRequest request, StubStore store) =>
            {
                var sent = await StubJson.ReadAsync<PaymentGatewayAccount>(request);
                if (string.IsNullOrWhiteSpace(sent?.PublishableKey))
                    return Answer(false, "A publishable key is required.");
                lock (store)
                {
                    var stored = Find(store, systemId, sent.PaymentGatewayAccountID);
                    if (stored == null)
                        return Answer(false, "No such account.");
                    stored.PaymentGatewayTypeId = sent.PaymentGatewayTypeId;
                    stored.PublishableKey = sent.PublishableKey;
                    return Answer(true, stored.PaymentGatewayAccountID.ToString());
                }
            });

            system.MapPost("/PaymentGateways/ArchivePaymentGatewayAccount", (int systemId, int paymentGatewayAccountID, StubStore store) =>
            {
                lock (store)
                {
                    var stored = Find(store, systemId, paymentGatewayAccountID);
                    if (stored == null)
                        return Answer(false, "No such account.");
                    stored.IsArchived = true;
                    return Answer(true, "Archived.");
                }
            });

            system.MapPost("/PaymentGateways/CreateCheckoutUrlForTest", async (int systemId, HttpRequest request, StubStore store) =>
            {
                var account = await StubJson.ReadAsync<PaymentGatewayAccount>(request);
                var key = account?.PublishableKey?.Trim() ?? "";
                // Stripe's and Checkout.com's publishable keys start with "pk_"; PayPal takes any client id.
                if (key.Length == 0 || (account.PaymentGatewayTypeId != PaymentGatewayType.PayPal && !key.StartsWith("pk_")))
                    return StubJson.Reply(new CheckoutUrlDto { PaymentGatewayType = account?.PaymentGatewayTypeId ?? 0, IsSuccessfulOrder = false, FailureMessage = "The gateway refused the publishable key." });
                lock (store)
                {
                    // A payment of 1.00 in the system's currency, on the billing stand-in's page, which
                    // returns to itself: the back office only shows the page.
                    var payment = new GatewayPayment
                    {
                        Id = StubStore.NewGatewayId("pi_"),
                        Gateway = account.PaymentGatewayTypeId.ToString().ToLowerInvariant(),
                        Amount = 100,
                        Currency = store.CountryCurrency(store.SystemCountry(systemId)?.CountryID)?.CurrencyCode?.ToLowerInvariant()
                    };
                    store.GatewayPayments.Add(payment);
                    var session = store.OpenCheckoutSession("cs_test_", payment.Id, null, null);
                    session.SuccessUrl = session.CancelUrl = HostedCheckoutEndpoints.PageUrl(request, session);
                    return StubJson.Reply(new CheckoutUrlDto { Url = session.SuccessUrl, PaymentToken = session.Id, PaymentGatewayType = account.PaymentGatewayTypeId, IsSuccessfulOrder = false });
                }
            });
        }

        private static PaymentGatewayAccount Find(StubStore store, int systemId, int accountId)
        {
            return store.PaymentGatewayAccounts.FirstOrDefault(a => a.SystemID == systemId && a.PaymentGatewayAccountID == accountId && !a.IsArchived);
        }
    }
}
