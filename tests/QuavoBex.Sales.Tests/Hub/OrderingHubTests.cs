/*
 * Exercises the customer and order service clients against the hub endpoints of the stub backend,
 * whose address is the stub's base URL joined with the endpoints' prefix. One test walks a
 * customer through registration, sign-in, update, password reset and deletion. The other converts
 * an order to a hub event, sends it, inspects what the stub stored, and then sends the same event
 * to an unreachable address.
 */
using System.Text;
using Newtonsoft.Json;
using QuavoBex.Core.RalbeFen.Models;
using QuavoBex.Core.RalbeFen.Services;
using QuavoBex.Sales.Api.Stub.Endpoints;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.Models.OrderModels;
using QuavoBex.Sales.Tests.Stub;
using Xunit;

namespace QuavoBex.Sales.Tests.Hub
{
    /// <summary>
    /// The ordering hub client against the hub stand-in of the stub backend.
    /// </summary>
    public class OrderingHubTests : IClassFixture<StubFixture>
    {
        private readonly StubFixture _fixture;

        public OrderingHubTests(StubFixture fixture)
        {
            _fixture = fixture;
        }

        private string HubUrl => new Uri(_fixture.Stub.BaseUrl, RalbeFenEndpoints.Prefix).ToString();

        [Fact]
        public async Task A_customer_registers_signs_in_updates_resets_the_password_and_is_deleted()
        {
            // A fresh client GUID for each run, passed to the customer calls that take one.
            var client = Guid.NewGuid();
            var email = "ann@example.com";
            var customers = new CustomerServices(HubUrl);
            Task<UserLoginData> SignIn(string password) => customers.Login(client, new Credentials { Username = email, Password = password }, 1);

            // CustomerExists answers the hub's IsUniqueEmail.
            Assert.True(await customers.CustomerExists(email, client));
            // The password is sent as UTF-8 bytes when registering but as a plain string when
            // signing in.
            var registered = JsonConvert.DeserializeObject<ResponseRegisterUser>(await customers.RegisterUser(
                new HubRiseCutomer { ClientUD = client, FirstName = "Zoë", LastName = "Lee", Username = email, Password = Encoding.UTF8.GetBytes("Secret1!") },
                new HubRiseCutomerAddress { AddressName = "Home", AddressLine1 = "1 High St", Postcode = "N1 9GU", TownOrCity = "London" }));
            // After registration the email is taken, so CustomerExists turns false. A wrong
            // password gives a sign-in marked invalid.
            Assert.False(await customers.CustomerExists(email, client));
            Assert.False((await SignIn("Secret2!")).isValidUser);
            var signedIn = await SignIn("Secret1!");
            // The ids from registration match those from sign-in, GetCustomerId and the single
            // stored address, and the non-ASCII first name survives the round trip.
            Assert.Equal((registered.CustomerID, "Zoë"), (signedIn.User.CustomerID, signedIn.User.FirstName));
            Assert.Equal(registered.CustomerID, await customers.GetCustomerId(client, email));
            Assert.Equal(registered.AddressID, Assert.Single(await customers.GetCustomerAddresses(client, email)).AddressID);

            signedIn.DeliveryAddresses.Add(new HubRiseCutomerAddress { AddressLine1 = "2 Low Rd", Postcode = "E1 6AN", TownOrCity = "London" });
            // UpdateUser returns JSON, which is parsed back into sign-in data holding both
            // addresses.
            var updated = JsonConvert.DeserializeObject<UserLoginData>(await customers.UpdateUser(signedIn.User, signedIn.DeliveryAddresses, 1));
            Assert.Equal(2, updated.DeliveryAddresses.Count);
            await customers.ResetPassword(new HubRiseResetPassword { CustomerId = registered.CustomerID, NewPassword = "Secret2!" });
            Assert.False((await SignIn("Secret1!")).isValidUser);
            // Sign-in lists the newest address first.
            Assert.Equal(new[] { "2 Low Rd", "1 High St" }, (await SignIn("Secret2!")).DeliveryAddresses.Select(a => a.AddressLine1));

            // Deleting the customer frees the email again, so CustomerExists turns back to true.
            Assert.True(await customers.DeleteUser(client, email, registered.CustomerID));
            Assert.False((await SignIn("Secret2!")).isValidUser);
            Assert.True(await customers.CustomerExists(email, client));
        }

        [Fact]
        public async Task An_order_is_converted_and_sent_and_a_hub_that_answers_nothing_gives_minus_one()
        {
            var order = new Order
            {
                OrderID = 42,
                BranchID = 2,
                ProviderLocationId = 7,
                TableNumber = "Table 5 (42)",
                CurrencyCode = "GBP",
                CurrencySymbol = "£",
                Total = 9.5m,
                OrderItems = new List<OrderItem>
                {
                    new OrderItem
                    {
                        PLU = "101", ProductVariantID = 1, Name = "Burger", Price = 8m, Quantity = 1, OrderItemModifiers = new List<OrderItemModifier>(),
                        OrderItems = new List<OrderItemModifier> { new OrderItemModifier { ItemModifier = new OrderItem { PLU = "201", Name = "Cheese", Price = 1.5m, Quantity = 1 } } }
                    }
                }
            };
            // Builds a table-ordering hub event for the given customer. The hub customer id 3
            // comes from RalbeFenCustomerID.
            var hubEvent = order.ConvertToRalbeFenOrder(SalesChannelType.TableOrdering, true, new Customer { FirstName = "Ann", LastName = "Lee", RalbeFenCustomerID = 3 }, 10m, 0.05m);

            var hubOrderId = await new OrderServices(HubUrl).SendOrder(hubEvent);

            lock (_fixture.Stub.Store)
            {
                // The stored hub order is found by the id that SendOrder returned.
                var sent = _fixture.Stub.Store.HubOrders.Single(o => o.HubOrderID == hubOrderId).Event;
                // The table number already carries the order id, so it is not added again.
                Assert.Equal("5 (42)", sent.order.name);
                // Amounts go out in minor units: the 9.5 total becomes 950, and the 1.5 cheese
                // modifier becomes 150.
                Assert.Equal(950, sent.order.total);
                Assert.Equal(150, Assert.Single(Assert.Single(sent.order.items).modifiers).unit_price);
                Assert.Equal(3, sent.customer.Customer.CustomerID);
            }

            // Only the scheme, host and port of an unreachable address are used as the hub URL,
            // and SendOrder reports the failure as -1.
            Assert.Equal(-1, await new OrderServices(StubFixture.Unreachable().GetLeftPart(UriPartial.Authority)).SendOrder(hubEvent));
        }
    }
}
