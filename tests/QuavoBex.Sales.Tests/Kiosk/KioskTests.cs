/*
 * Drives the self-service kiosk's view models against the stub backend, in the order a customer
 * meets the screens. Opening the index without a query string lands on the exception page. Opened
 * again with the query string, the index shows its welcome texts and stores branch, country and
 * language. Starting leads to the sales channel page, a channel choice leads to the categories,
 * and the add and quantity commands change the bag that the view models keep in local storage.
 * Each view model reads what the earlier steps stored, so the steps cannot be reordered.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.Extensions.DependencyInjection;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Core.UIModels;
using QuavoBex.Sales.Tests.BackOffice;
using QuavoBex.Sales.Tests.Stub;
using QuavoBex.Sales.Web.Client.Common;
using QuavoBex.Sales.Web.Client.Common.Services;
using QuavoBex.Sales.Web.Client.Common.ViewModels;
using Xunit;

namespace QuavoBex.Sales.Tests.Kiosk
{
    /// <summary>
    /// The self-service kiosk of the Harbour Cafe (system 2, an SSK system) through its view
    /// models, with the web services of 002 as the back office joins them, the core's menu service
    /// and the web bag (job B26).
    /// </summary>
    [Collection("Menu")]
    public class KioskTests : IClassFixture<StubFixture>
    {
        /// <summary>
        /// Appended to every kiosk address; the asserts below check that each page keeps it. Branch
        /// 4, country 1 and language 1 are read back from storage at the welcome step.
        /// </summary>
        private const string Query = "?UID=2&branchID=4&countryID=1&langID=1";

        private readonly StubFixture _fixture;

        public KioskTests(StubFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public async Task The_kiosk_starts_from_its_link_takes_a_channel_shows_categories_and_best_sellers_and_fills_the_bag()
        {
            await using var kiosk = new BackOfficeContext(_fixture);
            // Added before the first service lookup below, so every view model opened later is
            // built with these photo, bag and menu implementations.
            kiosk.Context.Services.AddScoped<IPhotoService, WebPhotoService>();
            kiosk.Context.Services.AddScoped<IBagService, WebBagService>();
            kiosk.Context.Services.AddScoped<IMenuService, MenuService>();
            var navigation = kiosk.Service<NavigationManager>();
            var storage = kiosk.Service<ILocalStorageService>();

            await kiosk.Open<IndexPageViewModel>();
            // With no query string to read the system from, the index sends the browser to the
            // exception page.
            Assert.Equal("http://localhost/ExceptionPage", navigation.Uri);

            navigation.NavigateTo("http://localhost/" + Query);
            var welcome = await kiosk.Open<IndexPageViewModel>();
            Assert.Equal(("Welcome to", "Harbour Cafe", "TOUCH SCREEN TO GET STARTED"), (welcome.SSKWelcomeMsg, welcome.SSKResturantName, welcome.SSKHomePageBtnText));
            Assert.Equal(2, kiosk.Globals.SystemID);
            Assert.True(await kiosk.Service<IWebNavigationService>().SSKStartPage());
            // The country is stored as a byte, so it is cast to int to compare the three values as
            // one tuple.
            Assert.Equal((4, 1, 1), (await storage.GetData<int>(DataName.BranchID), (int)await storage.GetData<byte>(DataName.CountryID), await storage.GetData<int>(DataName.LanguageID)));

            await welcome.GetStart();
            Assert.Equal("http://localhost/sales-channel" + Query, navigation.Uri);
            var channels = await kiosk.Open<SSKSalesChannelViewModel>();
            Assert.Equal("Eat in or take away?", channels.SalesChannelQuestion);
            Assert.Equal(new[] { "Eat in", "Take away", "Lunch delivery" }, channels.SalesChannelList.Select(c => c.ItemBtnMainText));
            // The query string survives the channel choice and is carried to the categories
            // address.
            await channels.SalesChannelSelected(4);
            Assert.Equal("http://localhost/categories" + Query, navigation.Uri);

            var categories = await kiosk.Open<SSKCategoriesViewModel>();
            Assert.Equal(new[] { "Coffee", "Cakes" }, categories.ShopCategories.Select(c => c.ItemBtnMainText));
            Assert.Equal(new[] { "Latte", "Brownie" }, categories.bestSeller.Select(p => p.ProductName));
            // The command starts its work without awaiting it, so the test polls ItemCount until
            // the add shows; the same argument, 20, goes to the quantity commands below.
            categories.AddToCartClicked.Execute(20);
            await ServicesContext.Until(() => categories.ItemCount == 1);
            await categories.IncreaseQuantityCommand(20);
            var bag = await storage.GetData<BagUIModel>(DataName.Bag);
            // One add and one increase give a single bag line of quantity 2, not two lines.
            Assert.Equal(("Latte", 2, 6.20m), (bag.BagOrderItems.Single().ProductTitle, bag.BagOrderItems.Single().ProductQuantity, bag.Subtotal));
            // The bag records the system from the globals and the branch taken from the query
            // string.
            Assert.Equal((2, 4), (bag.SystemID, bag.BranchID));
            await categories.DecreaseQuantityCommand(20);
            Assert.Equal(1d, (await storage.GetData<BagUIModel>(DataName.Bag)).BagItemCount);
            // Decreasing from 1 to 0 leaves a bag with no items rather than a line of quantity
            // zero.
            await categories.DecreaseQuantityCommand(20);
            Assert.False((await storage.GetData<BagUIModel>(DataName.Bag)).HasItems);
            // Increasing on the emptied bag brings the item back at a count of 1, as the view
            // model's own ItemCount also shows.
            await categories.IncreaseQuantityCommand(20);
            Assert.Equal((1, 1d), (categories.ItemCount, (await storage.GetData<BagUIModel>(DataName.Bag)).BagItemCount));
        }
    }
}
