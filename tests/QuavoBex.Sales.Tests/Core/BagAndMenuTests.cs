/*
 * Tests the app's bag and menu services after AppTestContext.Shop has picked a shop, channel and
 * branch. Results are read from the services, from local storage and from the recorded navigation
 * calls. The Menu collection runs these tests apart from the other classes that change
 * MenuService's static branch, channel and menu. Bag checks also rewrite stored entries and a stub
 * order's state to steer ValidateBag.
 */
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Models.OrderModels;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Core.UIModels;
using QuavoBex.Sales.Tests.Stub;
using Xunit;

namespace QuavoBex.Sales.Tests.Core
{
    /// <summary>
    /// The bag and the menu services of the app (jobs C1 and C2), after the customer chose their
    /// shop, channel and branch.
    /// </summary>
    [Collection("Menu")]
    public class BagAndMenuTests : IClassFixture<StubFixture>
    {
        private readonly StubFixture _fixture;

        public BagAndMenuTests(StubFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public async Task The_bag_takes_products_in_both_forms_counts_them_is_checked_and_cleared_and_a_completed_order_empties_it()
        {
            await using var app = new AppTestContext(_fixture);
            // Channel 1 at branch 3 of the shop.
            await app.Shop("demo", 1, 3);
            var bagService = (BagService)app.Service<IBagService>();
            var burger = await app.Service<IConfigurationDataService>().GetProductDetails(1);

            // Two burgers added in product-details form give a count of 2; one cola added in
            // plain-values form returns null and brings the total to 3.
            Assert.Equal(2d, await bagService.AddToBag(burger, 2, new List<OptionItemUIModel>(), true));
            Assert.Null(await bagService.AddToBag(7, "Cola", 1.99m, 1, null, "£", "GBP", "1007", null, 3));
            Assert.Equal(3d, await bagService.CountBagItems());
            var bag = await app.Storage.GetData<BagUIModel>(DataName.Bag);
            Assert.Equal(new[] { "Classic Burger", "Cola" }, bag.BagOrderItems.Select(i => i.ProductTitle));
            // Before any order exists, the stored bag carries provider location 103, system 1, the
            // currency code and order id -1.
            Assert.Equal((103, 1, "GBP", -1), (bag.ProviderLocationID, bag.SystemID, bag.CurrencyCode, bag.OrderId));

            // The bag of an order that waits for its payment stays; once the order is collected the
            // bag is done with.
            var order = new Order { OrderID = 5001, SystemID = 1, CustomerID = 1, OrderState = (byte)OrderStatusEnum.waiting, CreationTime = DateTime.Now };
            // The order is added in the waiting state and linked to the bag, with its id and a
            // table number stored as well.
            lock (app.Stub)
                app.Stub.Orders.Add(order);
            bag.OrderId = 5001;
            await app.Storage.SetData(DataName.Bag, bag);
            await app.Storage.SetData(DataName.OrderID, 5001);
            await app.Storage.SetData(DataName.TableNumber, "7");
            Assert.True((await bagService.ValidateBag()).HasItems);
            lock (app.Stub)
                order.OrderState = (byte)OrderStatusEnum.collected;
            Assert.False((await bagService.ValidateBag()).HasItems);
            Assert.False((await app.Storage.GetData<BagUIModel>(DataName.Bag)).HasItems);
            Assert.Equal((0, null), (await app.Storage.GetData<int>(DataName.OrderID), await app.Storage.GetData<string>(DataName.TableNumber)));

            await bagService.AddToBag(7, "Cola", 1.99m, 1, null, "£", "GBP", "1007", null, 3);
            double? quantity = null;
            // ClearBag reports the new quantity, 0, through OnQuantityChanged.
            bagService.OnQuantityChanged = q => quantity = q;
            await bagService.ClearBag();
            Assert.Equal((0d, 0d), (quantity, await bagService.CountBagItems()));
        }

        [Fact]
        public async Task The_menu_gives_the_active_menu_its_categories_and_products_and_opens_a_category()
        {
            await using var app = new AppTestContext(_fixture);
            await app.Shop("demo", 1, 3);
            var menu = app.Service<IMenuService>();
            // The channel is set on the service directly before the menu lookups.
            menu.SalesChannelID = 1;

            // The menu active now for channel 1 is menu 1, and looking it up also stores its id.
            Assert.Equal(1, await menu.GetMenuIdByActiveTime());
            Assert.Equal(1, await app.Storage.GetData<int>(DataName.MenuID));
            var categories = await menu.GetCategoriesList();
            Assert.Equal(new[] { "Burgers", "Sides", "Drinks" }, categories.Select(c => c.ItemBtnMainText));
            // Category images carry a width query of 305, product images one of 192.
            Assert.Equal("?w=305", categories[0].ItemBgIMage);
            var groups = await menu.GetProductList();
            Assert.Equal(new[] { "Burgers", "Sides", "Drinks" }, groups.Select(g => g.CategoryName));
            Assert.Equal("?w=192", groups[0][0].ProductImage);
            menu.SelectedCategoryID = 2;
            // Category 2 lists its three products.
            Assert.Equal(new[] { "Fries", "Large Fries", "Onion Rings" }, (await menu.GetProductListByCategoryID()).Select(p => p.ProductName));
            // Best sellers also say whether a product has options.
            Assert.Equal(new[] { ("Cheeseburger", false), ("Fries", true) }, (await menu.GetBestSellerProducts()).Select(p => (p.ProductName, p.HasOptions)));

            // Opening category 3 navigates to the product list, passing a header list that puts
            // the chosen category first and marks it active.
            await menu.SelectCategoryByID(3);

            var header = (List<HeaderCategoriesListItemUIModel>)app.Last("NavigateTo<ProductListViewModel>").Args[0];
            Assert.Equal(new[] { ("Drinks", true), ("Burgers", false), ("Sides", false) }, header.Select(h => (h.CategoryName, h.IsActive)));
        }

        [Fact]
        public async Task A_menu_of_one_category_opens_its_products_and_no_channel_goes_back()
        {
            // The app of system 2; channel 6 at branch 4 has a menu with a single category.
            await using var app = new AppTestContext(_fixture, 2);
            await app.Shop("harbour", 6, 4);
            var menu = app.Service<IMenuService>();
            menu.SalesChannelID = 6;

            Assert.Equal("Soups", Assert.Single(await menu.GetCategoriesList()).ItemBtnMainText);
            // With one category, the list call itself opens that category's products and removes
            // the categories page.
            Assert.Equal(new[] { "NavigateTo<ProductListViewModel>", "RemoveLastView" }, app.Names());

            app.Calls.Clear();
            // With no channel set, the list call navigates back three times instead.
            menu.SalesChannelID = 0;
            await menu.GetCategoriesList();
            Assert.Equal(new[] { "GoBack", "GoBack", "GoBack" }, app.Names());
        }
    }
}
