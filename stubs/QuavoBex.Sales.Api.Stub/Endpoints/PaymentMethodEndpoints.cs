// Stand-in for the product's backend REST API: customers' saved cards, checked with the payment gateway stand-ins.
using QuavoBex.Sales.Core.Models;

namespace QuavoBex.Sales.Api.Stub.Endpoints
{
    /// <summary>
    /// Customers/GetCustomerPaymentMethod?customerPaymentMethodId= (404 when unknown),
    /// Customers/AddEditCustomerPaymentMethod (a CustomerPaymentMethod body; adds it when
    /// CustomerPaymentMethodID is 0, else changes its name, primary flag and address) and DELETE
    /// Customers/DeleteCustomerPaymentMethod?customerPaymentMethodId=. A new card must be one the
    /// gateway stand-in holds: its details come from there, and it is attached to a gateway
    /// customer; else the reply carries a FailureMessage.
    /// </summary>
    public static class PaymentMethodEndpoints
    {
        public static void MapPaymentMethodEndpoints(this RouteGroupBuilder system)
        {
            system.MapGet("/Customers/GetCustomerPaymentMethod", (int systemId, int customerPaymentMethodId, StubStore store) =>
            {
                lock (store)
                {
                    var stored = store.CustomerPaymentMethods.FirstOrDefault(m => m.SystemID == systemId && m.CustomerPaymentMethodID == customerPaymentMethodId);
                    return stored == null ? Results.NotFound() : StubJson.Reply(stored);
                }
            });

            system.MapPost("/Customers/AddEditCustomerPaymentMethod", async (int systemId, HttpRequest request, StubStore store) =>
            {
                var sent = await StubJson.ReadAsync<CustomerPaymentMethod>(request);
                lock (store)
                {
                    var customer = store.FindCustomer(systemId, sent?.CustomerID ?? 0);
                    if (customer == null)
                        return Results.NotFound();
                    var stored = sent.CustomerPaymentMethodID == 0
                        ? Add(store, customer, sent)
                        : store.CustomerPaymentMethods.FirstOrDefault(m => m.SystemID == systemId && m.CustomerID == customer.CustomerID && m.CustomerPaymentMethodID == sent.CustomerPaymentMethodID);
                    if (stored == null)
                        return sent.CustomerPaymentMethodID == 0 ? StubJson.Reply(new CustomerPaymentMethod { FailureMessage = "The payment gateway does not know this card." }) : Results.NotFound();
                    stored.NameOnCard = sent.NameOnCard;
                    stored.IsPrimary = sent.IsPrimary;
                    stored.AddressID = sent.AddressID;
                    if (stored.IsPrimary)
                    {
                        // A customer has one primary card.
                        foreach (var other in store.CustomerPaymentMethods.Where(m => m.CustomerID == stored.CustomerID && m != stored))
                            other.IsPrimary = false;
                    }
                    return StubJson.Reply(stored);
                }
            });

            system.MapDelete("/Customers/DeleteCustomerPaymentMethod", (int systemId, int customerPaymentMethodId, StubStore store) =>
            {
                lock (store)
                {
                    var stored = store.CustomerPaymentMethods.FirstOrDefault(m => m.SystemID == systemId && m.CustomerPaymentMethodID == customerPaymentMethodId);
                    if (stored == null)
                        return Results.NotFound();
                    store.CustomerPaymentMethods.Remove(stored);
                    var card = store.GatewayCards.FirstOrDefault(c => c.Id == stored.PaymentMethodID);
                    if (card != null)
                        card.CustomerId = null;
                    return Results.Ok();
                }
            });
        }

        /// <summary>
        /// Stores a new card of the customer with the gateway's details of it, attached to a new
        /// gateway customer when it has none yet; null when the gateway does not hold the card.
        /// </summary>
        private static CustomerPaymentMethod Add(StubStore store, Customer customer, CustomerPaymentMethod sent)
        {
            var card = store.GatewayCards.FirstOrDefault(c => c.Id == sent.PaymentMethodID);
            if (card == null)
                return null;
            if (card.CustomerId == null)
            {
                card.CustomerId = StubStore.NewGatewayId("cus_");
                store.GatewayCustomers.Add(new GatewayCustomer { Id = card.CustomerId, Email = customer.EmailAddress, Name = customer.FirstName + " " + customer.LastName });
            }
            var stored = new CustomerPaymentMethod
            {
                CustomerPaymentMethodID = StubStore.NextId(store.CustomerPaymentMethods, m => m.CustomerPaymentMethodID),
                SystemID = customer.SystemID,
                CustomerID = customer.CustomerID,
                CountryID = sent.CountryID,
                PaymentMethodID = card.Id,
                CardBrand = card.Brand,
                CardLast4 = card.Last4,
                CardExpMonth = card.ExpMonth,
                CardExpYear = card.ExpYear,
                PaymentGatewayCustomer = new PaymentGatewayCustomer
                {
                    SystemID = customer.SystemID,
                    CustomerID = customer.CustomerID,
                    PaymentGatewayAccountID = store.SystemCountry(customer.SystemID, sent.CountryID)?.PaymentGatewayAccountID ?? 0,
                    PaymentGatewayCustomerID = card.CustomerId
                }
            };
            store.CustomerPaymentMethods.Add(stored);
            return stored;
        }
    }
}
