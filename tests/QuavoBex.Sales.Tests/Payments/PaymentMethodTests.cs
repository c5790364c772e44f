/*
 * Drives the add and edit payment method screen's view model inside the rendered ordering site,
 * with the stub backend and its Stripe gateway. A card is refused, then added with a billing
 * address found by postcode, then edited to another saved address, then deleted. Every call goes
 * through the renderer's thread, and commands that run without being awaited are polled for in the
 * stub store through SavedCard.
 */
using Bunit;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Tests.Site;
using QuavoBex.Sales.Tests.Stub;
using Xunit;

namespace QuavoBex.Sales.Tests.Payments
{
    /// <summary>
    /// AddEditPaymentMethodViewModel with the ordering site's services, the backend stand-in and
    /// its Stripe stand-in, the demo country's gateway (job C10).
    /// </summary>
    [Collection("Payments")]
    public class PaymentMethodTests
    {
        /// <summary>
        /// The stub customer whose cards the test adds and removes; SavedCard looks cards up by
        /// this id.
        /// </summary>
        private const int CustomerId = 2;

        private readonly StubFixture _fixture;

        public PaymentMethodTests(StubFixture fixture)
        {
            _fixture = fixture;
            Gateways.PointAt(fixture.Stub);
        }

        /// <summary>
        /// Opens the screen on the renderer's thread, where the site's services run.
        /// </summary>
        private static async Task<AddEditPaymentMethodViewModel> Open(SiteTestContext site, IRenderedComponent<Web.OnlineOrdering.App> app, int? customerPaymentMethodId)
        {
            // The view model is built outside the renderer, but Init runs on the renderer's
            // thread.
            var viewModel = site.ViewModel<AddEditPaymentMethodViewModel>();
            await app.InvokeAsync(() => viewModel.Init(customerPaymentMethodId));
            return viewModel;
        }

        private CustomerPaymentMethod SavedCard()
        {
            lock (_fixture.Stub.Store)
            {
                // Returns null while the customer has no card, and throws if the customer ever has
                // more than one.
                return _fixture.Stub.Store.CustomerPaymentMethods.SingleOrDefault(m => m.CustomerID == CustomerId);
            }
        }

        [Fact]
        public async Task A_card_is_added_with_a_billing_address_found_by_postcode_then_edited_and_deleted()
        {
            await using var site = new SiteTestContext(_fixture.Globals);
            var app = site.Open("/");
            await app.InvokeAsync(async () =>
            {
                // The site's country and the signed-in customer id are set before the screen
                // opens, because Init reads them.
                await site.Service<ILocationService>().FillOnlineOrderingSystemCountry("demo");
                await site.Service<ILocalStorageService>().SetData(DataName.CustomerID, CustomerId);
            });

            // A null id opens the screen for a new card.
            var add = await Open(site, app, null);
            add.AddressModel.PostCode = "SE10 9BJ";
            // The postcode lookup runs without being awaited, so the first address line is polled
            // for.
            await app.InvokeAsync(() => add.SetAddressCommand.Execute(null));
            await ServicesContext.Until(() => add.AddressModel.AddressDetailsOne == "10 Greenwich Church Street");
            add.AddressModel.LocationName = "Billing";
            // The demo country offers exactly one country to pick.
            add.SelectedCountry = add.Countries.Single();
            (add.CardNumber, add.ExpiryMonth, add.ExpiryYear, add.CardCvc, add.NameOnCard) = ("4242424242424241", 12, 30, "123", "J Smith");
            // This number is refused: the error modal appears and nothing is stored for the
            // customer.
            await app.InvokeAsync(() => add.AddCardCommand.Execute(null));
            app.WaitForAssertion(() => Assert.Contains("Error Adding Card", app.Find(".modal-heading").TextContent), TimeSpan.FromSeconds(10));
            Assert.Null(SavedCard());

            // The same card entered with spaces is accepted.
            add.CardNumber = "4242 4242 4242 4242";
            await app.InvokeAsync(() => add.AddCardCommand.Execute(null));
            await ServicesContext.Until(() => SavedCard() != null);
            var added = SavedCard();
            Assert.Equal(("visa", "4242", 2030L, "J Smith"), (added.CardBrand, added.CardLast4, added.CardExpYear, added.NameOnCard));
            // Adding the first card also creates a customer at the gateway, whose id has the cus_
            // prefix.
            Assert.StartsWith("cus_", added.PaymentGatewayCustomer.PaymentGatewayCustomerID);
            Assert.Equal("SE10 9BJ", _fixture.Stub.Store.Addresses.Single(a => a.AddressID == added.AddressID).Postcode);

            var edit = await Open(site, app, added.CustomerPaymentMethodID);
            // The saved number opens masked down to its last four digits, and the year 2030 is
            // shown as 30.
            Assert.Equal(("**** **** **** 4242", 30), (edit.CardNumber, edit.ExpiryYear));
            edit.NameOnCard = "John Smith";
            // Switches the billing address to the customer's saved address 7.
            edit.SelectedAddress = edit.SavedAddresses.Single(a => a.AddressID == 7);
            await app.InvokeAsync(() => edit.AddCardCommand.Execute(null));
            await ServicesContext.Until(() => SavedCard().NameOnCard == "John Smith");
            Assert.Equal(7, SavedCard().AddressID);
            // A billing address that is no longer among the customer's opens as a new address.
            SavedCard().AddressID = 99;
            Assert.Equal(-1, (await Open(site, app, added.CustomerPaymentMethodID)).SelectedAddress.AddressID);

            // Deleting removes the stored method and detaches the gateway card from its gateway
            // customer.
            await app.InvokeAsync(() => edit.DeleteCardCommand.Execute(null));
            await ServicesContext.Until(() => SavedCard() == null);
            Assert.Null(_fixture.Stub.Store.GatewayCards.Single(c => c.Id == added.PaymentMethodID).CustomerId);
        }
    }
}
