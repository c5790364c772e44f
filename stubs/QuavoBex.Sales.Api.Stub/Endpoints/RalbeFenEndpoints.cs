// Stand-in for the ordering hub that QuavoBex.Core.RalbeFen talks to, served under /ralbefen without a token.
using System.Text;
using Newtonsoft.Json;
using QuavoBex.Core.RalbeFen.Models;

namespace QuavoBex.Sales.Api.Stub.Endpoints
{
    /// <summary>
    /// The hub's customer calls (Login, GetCustomerAddresses, IsUniqueEmail, GetCustomerId,
    /// RegisterCustomer, UpdateCustomer, DeleteCustomer, ResetPassword) and ProcessOnlineOrder,
    /// answered from what it was sent. Its base address for the client is {stub}/ralbefen. A call it
    /// cannot serve gets an error status, which the client reads as "-1". Replies have the shapes
    /// the client unwraps: Login's JSON comes as a JSON string, UpdateCustomer's as a JSON string of
    /// that string, and an order id as a quoted number.
    /// </summary>
    public static class RalbeFenEndpoints
    {
        public const string Prefix = "/ralbefen";

        public static void MapRalbeFenEndpoints(this WebApplication app)
        {
            var hub = app.MapGroup(Prefix);

            hub.MapPost("/Login", async (HttpRequest request, StubStore store) =>
            {
                var credentials = await StubJson.ReadAsync<Credentials>(request);
                lock (store)
                {
                    var customer = Guid.TryParse(credentials?.ClientID, out var clientId) ? store.FindHubCustomer(clientId, credentials.Username) : null;
                    var valid = customer != null && credentials.PasswordEncrypted != null && StubStore.PasswordMatches(Encoding.UTF8.GetString(credentials.PasswordEncrypted), customer.PasswordHash);
                    var data = valid ? LoginData(store, customer) : new UserLoginData { DeliveryAddresses = new List<HubRiseCutomerAddress>(), PreviousOrders = new List<object>() };
                    return StubJson.Reply(JsonConvert.SerializeObject(data, StubJson.Settings));
                }
            });

            hub.MapGet("/GetCustomerAddresses/{clientId:guid}/{email}", (Guid clientId, string email, StubStore store) =>
            {
                lock (store)
                {
                    var customer = store.FindHubCustomer(clientId, email);
                    return StubJson.Reply((customer?.Addresses ?? new List<HubRiseCutomerAddress>()).Where(a => !a.Archived).Select(a => new CutomerAddressModel
                    {
                        AddressID = a.AddressID,
                        AddressName = a.AddressName,
                        AddressLine1 = a.AddressLine1,
                        AddressLine2 = a.AddressLine2,
                        TownOrCity = a.TownOrCity,
                        Postcode = a.Postcode
                    }));
                }
            });

            hub.MapGet("/IsUniqueEmail/{clientId:guid}/{email}", (Guid clientId, string email, StubStore store) =>
            {
                lock (store)
                {
                    return StubJson.Reply(store.FindHubCustomer(clientId, email) == null);
                }
            });

            // An unknown email address gives 0, which no customer has.
            hub.MapGet("/GetCustomerId/{clientId:guid}/{email}", (Guid clientId, string email, StubStore store) =>
            {
                lock (store)
                {
                    return StubJson.Reply(store.FindHubCustomer(clientId, email)?.Customer.CustomerID ?? 0);
                }
            });

            hub.MapPost("/RegisterCustomer", async (HttpRequest request, StubStore store) =>
            {
                var sent = await StubJson.ReadAsync<OnlineCustomer>(request);
                if (sent?.Customer == null || string.IsNullOrWhiteSpace(sent.Customer.Username))
                    return Results.BadRequest();
                lock (store)
                {
                    if (store.FindHubCustomer(sent.Customer.ClientUD, sent.Customer.Username) != null)
                        return Results.Conflict();
                    var customer = new HubCustomer { Customer = sent.Customer, PasswordHash = StubStore.HashPassword(Encoding.UTF8.GetString(sent.Customer.Password ?? Array.Empty<byte>())) };
                    customer.Customer.Password = null;
                    customer.Customer.Username = customer.Customer.Username.Trim();
                    customer.Customer.CustomerID = StubStore.NextId(store.HubCustomers, c => c.Customer.CustomerID);
                    if (sent.Address != null)
                    {
                        sent.Address.AddressID = store.NextHubAddressId();
                        customer.Addresses.Add(sent.Address);
                    }
                    store.HubCustomers.Add(customer);
                    return StubJson.Reply(new ResponseRegisterUser { CustomerID = customer.Customer.CustomerID, AddressID = sent.Address?.AddressID ?? 0, Result = 1 });
                }
            });

            // The customer's details and addresses are replaced by those sent; an address with an
            // id the customer does not have is added under a new id. The password stays.
            hub.MapPost("/UpdateCustomer", async (HttpRequest request, StubStore store) =>
            {
                var sent = await StubJson.ReadAsync<UpdateOnlineCustomer>(request);
                if (sent?.Customer == null || string.IsNullOrWhiteSpace(sent.Customer.Username))
                    return Results.BadRequest();
                lock (store)
                {
                    var customer = store.HubCustomers.FirstOrDefault(c => c.Customer.ClientUD == sent.Customer.ClientUD && c.Customer.CustomerID == sent.Customer.CustomerID);
                    if (customer == null)
                        return Results.NotFound();
                    if (store.FindHubCustomer(sent.Customer.ClientUD, sent.Customer.Username) is HubCustomer other && other != customer)
                        return Results.Conflict();
                    sent.Customer.Password = null;
                    sent.Customer.Username = sent.Customer.Username.Trim();
                    customer.Customer = sent.Customer;
                    foreach (var address in sent.Addresses ?? new List<HubRiseCutomerAddress>())
                    {
                        var index = customer.Addresses.FindIndex(a => a.AddressID == address.AddressID);
                        if (index < 0)
                        {
                            address.AddressID = store.NextHubAddressId();
                            customer.Addresses.Add(address);
                        }
                        else
                            customer.Addresses[index] = address;
                    }
                    return StubJson.Reply(JsonConvert.SerializeObject(JsonConvert.SerializeObject(LoginData(store, customer), StubJson.Settings)));
                }
            });

            hub.MapDelete("/DeleteCustomer/{clientId:guid}/{email}/{customerId:int}", (Guid clientId, string email, int customerId, StubStore store) =>
            {
                lock (store)
                {
                    var customer = store.FindHubCustomer(clientId, email) ?? store.HubCustomers.FirstOrDefault(c => c.Customer.ClientUD == clientId && c.Customer.CustomerID == customerId);
                    return StubJson.Reply(customer != null && store.HubCustomers.Remove(customer));
                }
            });

            hub.MapPost("/ResetPassword", async (HttpRequest request, StubStore store) =>
            {
                var reset = await StubJson.ReadAsync<HubRiseResetPassword>(request);
                lock (store)
                {
                    var customer = store.HubCustomers.FirstOrDefault(c => c.Customer.CustomerID == reset?.CustomerId);
                    if (customer == null)
                        return StubJson.Reply(false);
                    customer.PasswordHash = StubStore.HashPassword(reset.NewPassword);
                    return StubJson.Reply(true);
                }
            });

            hub.MapPost("/ProcessOnlineOrder", async (HttpRequest request, StubStore store) =>
            {
                var sent = await StubJson.ReadAsync<SPosOrderEvent>(request);
                if (sent?.order == null)
                    return Results.BadRequest();
                lock (store)
                {
                    var order = new HubOrder { HubOrderID = store.HubOrders.Select(o => o.HubOrderID).DefaultIfEmpty().Max() + 1, ReceivedUtc = DateTime.UtcNow, Event = sent };
                    store.HubOrders.Add(order);
                    return StubJson.Reply(order.HubOrderID.ToString());
                }
            });
        }

        /// <summary>
        /// A signed-in customer's data: the customer without a password, their unarchived
        /// addresses and the ids of the orders the hub was sent for them.
        /// </summary>
        private static UserLoginData LoginData(StubStore store, HubCustomer customer)
        {
            return new UserLoginData
            {
                isValidUser = true,
                User = customer.Customer,
                DeliveryAddresses = customer.Addresses.Where(a => !a.Archived).ToList(),
                PreviousOrders = store.HubOrders.Where(o => o.Event.customer?.Customer?.CustomerID == customer.Customer.CustomerID).Select(o => (object)o.HubOrderID).ToList()
            };
        }
    }
}
