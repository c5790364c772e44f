/*
 * Checks how the app opens a product, picks a sales channel, keeps a wishlist, shows nutrition and
 * lists Instagram posts, all against the stub backend. Tests call services and view models through
 * an AppTestContext, then read the recorded navigation and popup calls and the stored values.
 * Where a popup hands data to its list view model, the test takes that argument from the recorded
 * call and opens the list with it. That way, the callback in use is the one the product service
 * supplied.
 */
using System.Globalization;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Tests.Stub;
using Xunit;
using static QuavoBex.Sales.Tests.ServicesContext;

namespace QuavoBex.Sales.Tests.Core
{
    /// <summary>
    /// Opening a product from the app, the sales-channel popup, the wishlist, nutrition and the
    /// Instagram gallery (jobs C3, C4, C9, C12, C16).
    /// </summary>
    public class ProductTests : IClassFixture<StubFixture>
    {
        private readonly StubFixture _fixture;

        public ProductTests(StubFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public async Task A_product_on_the_current_channel_opens_and_one_sold_on_other_channels_asks_for_the_channel_first()
        {
            await using var app = new AppTestContext(_fixture, 2);
            await app.Shop("harbour", 6, 4);
            var products = app.Service<IProductService>();

            // Product 20 is sold on the current channel, so the details page opens at once. The
            // argument that page receives is 13, not the number passed in.
            await products.NavigateToProductPage(20);
            Assert.Equal(13, app.Last("NavigateTo<ProductDetailsPageViewModel>").Args[0]);

            app.Calls.Clear();
            await products.NavigateToProductPage(18);
            // Product 18 is not sold on the current channel. The service raises a channel popup
            // whose argument pairs the channels that sell it with a callback that takes the chosen
            // channel id.
            var choice = (Tuple<List<SalesChannel>, Action<int>>)app.Last("PopupList<SalesChannelListPopupViewModel>").Args[0];
            var popup = await app.OpenList<SalesChannelListPopupViewModel, Tuple<List<SalesChannel>, Action<int>>>(choice);
            Assert.Equal(new Dictionary<int, string> { { 4, "Eat in" }, { 5, "Take away" } }, popup.IdNameList);
            popup.SelectListItem.Execute(new KeyValuePair<int, string>(5, "Take away"));
            // The wait looks for a HidePopup recorded after the navigation, because choosing a
            // channel navigates through the callback before the popup is hidden.
            await Until(() => app.Names().SkipWhile(n => n != "NavigateTo<ProductDetailsPageViewModel>").Contains("HidePopup"));
            Assert.Equal(11, app.Last("NavigateTo<ProductDetailsPageViewModel>").Args[0]);
            Assert.Equal(5, await app.Storage.GetData<int>(DataName.SalesChannelID));

            // With items in the bag the customer is warned first; a product nothing sells is refused.
            await app.Service<IBagService>().AddToBag(20, "Latte", 3.1m, 1, null, "£", "GBP", "3002", null, 4);
            app.Calls.Clear();
            // With an item in the bag, a product that needs another channel first shows a message
            // and then the channel popup. Product 99 is sold on no channel, so it only shows the
            // refusal message.
            await products.NavigateToProductPage(20);
            Assert.Equal(new[] { "ShowMessage", "PopupList<SalesChannelListPopupViewModel>" }, app.Names());
            await products.NavigateToProductPage(99);
            Assert.Equal("Product isn't available at the moment!", app.Last("ShowMessage").Args[0]);
        }

        [Fact]
        public async Task A_channel_picked_from_the_popup_without_a_caller_empties_the_bag_and_becomes_the_channel()
        {
            await using var app = new AppTestContext(_fixture);
            await app.Shop("demo", 1, 3);
            var bag = app.Service<IBagService>();
            await bag.AddToBag(7, "Cola", 1.99m, 1, null, "£", "GBP", "1007", null, 3);
            var channels = await app.Service<IConfigurationDataService>().GetSalesChannelBySystemID();

            // With a null callback the choice itself is applied: the channel id and name are
            // stored and the bag is emptied.
            var popup = await app.OpenList<SalesChannelListPopupViewModel, Tuple<List<SalesChannel>, Action<int>>>(Tuple.Create(channels, (Action<int>)null));
            popup.SelectListItem.Execute(new KeyValuePair<int, string>(2, "Delivery"));

            await Until(() => app.Names().Contains("HidePopup"));
            Assert.Equal((2, "Delivery"), (await app.Storage.GetData<int>(DataName.SalesChannelID), await app.Storage.GetData<string>(DataName.SalesChannelName)));
            Assert.Equal(0d, await bag.CountBagItems());
        }

        [Fact]
        public async Task A_signed_in_customer_adds_and_removes_a_wishlist_product_and_a_guest_is_asked_to_sign_up()
        {
            await using var app = new AppTestContext(_fixture);
            var wishlist = app.Service<IWishlistService>();
            // Reads the stub's wishlist rows under its lock to see whether customer 1 keeps
            // variant 9.
            bool Kept() { lock (app.Stub) return app.Stub.CustomerWishlists.Any(w => w.CustomerID == 1 && w.ProductVariantID == 9); }

            // With no stored customer id, the call returns false, shows the sign-up dialog and
            // writes nothing.
            Assert.False(await wishlist.SetCustomerWishlist(9, true));
            Assert.Equal("Create an account to start your Wishlist.", app.Last("PopupDialog").Args[1]);
            Assert.False(Kept());

            await app.Storage.SetData(DataName.CustomerID, 1);
            // Once customer 1 is stored, true adds the row and false removes it, and each call
            // returns true.
            Assert.True(await wishlist.SetCustomerWishlist(9, true));
            Assert.True(Kept());
            Assert.True(await wishlist.SetCustomerWishlist(9, false));
            Assert.False(Kept());
        }

        [Fact]
        public async Task Nutrition_shows_a_variants_amounts_and_the_daily_column_only_when_a_share_is_given()
        {
            await using var app = new AppTestContext(_fixture);

            var burger = await app.Open<NutritionalInformationViewModel, int>(1);
            // Amounts are formatted with the invariant culture, so the expected strings use a
            // point as the decimal separator on any machine.
            Assert.Equal(new[] { "1", "540", "2260.5" }, burger.ProductVariant.P_ProductVariantNutritionalItems.Select(i => i.Amount.ToString(CultureInfo.InvariantCulture)));
            Assert.True(burger.ShowDailyPercentColumn);
            // Variant 7 hides the daily column. An unknown variant leaves ProductVariant null with
            // the column hidden.
            Assert.False((await app.Open<NutritionalInformationViewModel, int>(7)).ShowDailyPercentColumn);
            var unknown = await app.Open<NutritionalInformationViewModel, int>(999);
            Assert.Null(unknown.ProductVariant);
            Assert.False(unknown.ShowDailyPercentColumn);
        }

        [Fact]
        public async Task The_Instagram_gallery_shows_the_posts_tags_and_a_tag_opens_its_product()
        {
            await using var app = new AppTestContext(_fixture);
            await app.Shop("demo", 1, 3);
            // Seeds one post for system 1 with two product tags, each at a given relative
            // position.
            lock (app.Stub)
            {
                app.Stub.InstagramPosts.Add(new InstagramPost { InstagramPostID = 1, SystemID = 1, PostID = 17900000000000001, ImageUrl = "https://cdn.example.com/instagram/cheeseburger.jpg" });
                app.Stub.InstagramPostProducts.Add(new InstagramPostProduct { InstagramPostProductID = 1, InstagramPostID = 1, SystemID = 1, ProductID = 2, Text = "Cheeseburger", X = 0.35, Y = 0.4 });
                app.Stub.InstagramPostProducts.Add(new InstagramPostProduct { InstagramPostProductID = 2, InstagramPostID = 1, SystemID = 1, ProductID = 4, Text = "Fries", X = 0.7, Y = 0.65 });
            }

            var gallery = await app.Open<ShopOurInstagramPageViewModel>();
            var post = Assert.Single(gallery.InstagramItemUIModels);
            Assert.Equal("https://cdn.example.com/instagram/cheeseburger.jpg", post.ImageUrl);
            // Each tag becomes a button that keeps its text and position. Tapping the Fries button
            // opens the details page for its product, 4.
            Assert.Equal(new[] { ("Cheeseburger", 0.35, 0.4), ("Fries", 0.7, 0.65) }, post.BtnsList.Select(b => (b.Text, b.relativeX, b.relativeY)));
            gallery.ViewProductCmd.Execute(post.BtnsList[1]);

            await Until(() => app.Names().Contains("NavigateTo<ProductDetailsPageViewModel>"));
            Assert.Equal(4, app.Last("NavigateTo<ProductDetailsPageViewModel>").Args[0]);
        }
    }
}
