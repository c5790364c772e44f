/*
 * Drives customer-app screens through AppTestContext. View models are opened with or without a
 * parameter, and the recorded navigation and dialog calls are read back by name to see where each
 * one sends the customer. Stub data is changed under a lock on the store to steer a case, such as
 * removing a client or setting a system setting. Screens that work in the background are checked
 * by waiting, either for a fixed delay or with Until on a condition.
 */
using AutoMapper;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.Models.OrderModels;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Core.UIModels;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Tests.Stub;
using Xunit;
using static QuavoBex.Sales.Tests.ServicesContext;

namespace QuavoBex.Sales.Tests.Core
{
    /// <summary>
    /// The app's offline, code-scanning, table, splash and list screens and its model mapping
    /// (jobs C13, C14, C15, C17, C18, C21).
    /// </summary>
    public class AppScreenTests : IClassFixture<StubFixture>
    {
        private readonly StubFixture _fixture;

        public AppScreenTests(StubFixture fixture)
        {
            _fixture = fixture;
        }

        [Fact]
        public async Task The_offline_page_keeps_the_app_locked_until_the_backend_shakes_hands_then_goes_back()
        {
            await using var app = new AppTestContext(_fixture);
            var globals = app.Service<Globals>();
            var backend = globals.SalesConfigurationApiBaseUrl;
            // Keeps the real base URL to restore later and points the app at an unreachable one,
            // so the offline page's backend check keeps failing.
            globals.SalesConfigurationApiBaseUrl = StubFixture.Unreachable();
            var tabs = app.Service<IndexTabbedPageViewModel>();
            var navigation = app.Service<INavService>();

            var offline = await app.Open<OfflinePageViewModel>();
            // Waits while the backend stays unreachable; in that time nothing may unlock and no
            // GoBack may be recorded.
            await Task.Delay(TimeSpan.FromSeconds(6));
            Assert.Equal((false, false, false), (offline.CanExecuteGoBack, navigation.CanGoBack, tabs.TabsEnabled));
            Assert.DoesNotContain("GoBack", app.Names());

            // A backend that refuses the app's credentials keeps it locked too, until it takes them again.
            var client = app.Stub.Clients.Single(c => c.ClientId == "quavobex_online_ordering");
            // Removing the app's client and revoking issued tokens makes the backend reachable but
            // unwilling to accept the app's credentials.
            lock (app.Stub)
            {
                app.Stub.Clients.Remove(client);
                app.Stub.RevokeTokens();
            }
            globals.SalesConfigurationApiBaseUrl = backend;
            await Task.Delay(TimeSpan.FromSeconds(6));
            Assert.Equal((false, false, false), (offline.CanExecuteGoBack, navigation.CanGoBack, tabs.TabsEnabled));
            // Putting the client back lets the handshake succeed; Until waits for the GoBack call,
            // after which back navigation and the tabs are enabled again.
            lock (app.Stub)
                app.Stub.Clients.Add(client);
            await Until(() => app.Names().Contains("GoBack"));
            Assert.Equal((true, true, true), (offline.CanExecuteGoBack, navigation.CanGoBack, tabs.TabsEnabled));
        }

        [Fact]
        public async Task A_scanned_service_charge_code_of_the_branch_is_applied_and_another_is_refused()
        {
            await using var app = new AppTestContext(_fixture);
            // Shops on channel 3 at branch 1, so scanned codes are checked against that branch.
            await app.Shop("demo", 3, 1);
            var bag = app.Service<IBagService>();
            string removed = null, refused = null, voucher = null;
            // The callbacks capture which code reaches each path; the scanner's own invalid-code
            // callback is set once it is opened.
            bag.RemoveServiceChargeComplete = code => removed = code;
            bag.ApplyScannedDiscountCode = code => voucher = code;

            var scan = await app.Open<ScanCodePageViewModel, BagUIModel>(new BagUIModel());
            scan.InvalidQrCode = code => refused = code;
            // A code of another branch goes to InvalidQrCode, while the branch's own code removes
            // the service charge through the bag callback.
            scan.ScanCompeleteCommand.Execute("GREENWICH-STAFF");
            await Until(() => refused != null);
            scan.ScanCompeleteCommand.Execute("SOHO-STAFF");
            await Until(() => removed != null);
            Assert.Equal(("GREENWICH-STAFF", "SOHO-STAFF"), (refused, removed));

            // A code applied as a voucher goes straight to the bag's callback, and the scanner
            // closes with a single GoBack.
            scan.ApplyScannedCodeAsVoucher("JANE5");
            Assert.Equal("JANE5", voucher);
            Assert.Equal(new[] { "GoBack" }, app.Names());
        }

        [Fact]
        public async Task A_table_scan_leads_into_the_branchs_menu_and_an_unusable_one_back_to_the_scanner()
        {
            await using var app = new AppTestContext(_fixture);
            var scans = 0;
            Action scanned = () => scans++;

            // Branch 1, table 7, with a callback that counts completions.
            var complete = await app.Open<TableOrderingScanCompleteViewModel, TableOrderingUIModel>(new TableOrderingUIModel { BranchID = 1, BranchName = "Soho", TableNumber = "7", OnScanCompletion = scanned });
            Assert.Equal("7", complete.TableOrderingUI.TableNumber);
            complete.ContinueToOrderClicked.Execute(null);
            // Continuing records three calls in order: it removes the previous page, opens the
            // categories and removes this page. It also runs the callback once and stores branch
            // 1.
            await Until(() => app.Names().Count == 3);
            Assert.Equal(new[] { "RemoveLastView", "NavigateTo<CategoriesPageViewModel>", "RemoveLastView" }, app.Names());
            Assert.Equal((1, 1), (scans, await app.Storage.GetData<int>(DataName.BranchID)));

            app.Calls.Clear();
            // A table number of zero padded with spaces is not usable, so the view model returns
            // to the scanner and hands on the same callback.
            await app.Open<TableOrderingScanCompleteViewModel, TableOrderingUIModel>(new TableOrderingUIModel { BranchID = 1, TableNumber = " 0 ", OnScanCompletion = scanned });
            Assert.Same(scanned, app.Last("NavigateTo<TableOrderingViewModel>").Args[0]);
        }

        [Fact]
        public async Task The_splash_leads_to_the_landing_page_unless_a_country_is_stored_or_the_setting_hides_it()
        {
            await using var app = new AppTestContext(_fixture);

            // Each run clears the calls, opens a fresh splash, finishes its video and returns the
            // single navigation that follows.
            async Task<string> Next()
            {
                app.Calls.Clear();
                await (await app.Open<SplashViewModel>()).ExecuteVideoFinishedPlayingCmd();
                return Assert.Single(app.Names());
            }

            // With no country stored the splash leads to the landing page; a stored country, or
            // the system's HideLandingPage setting set to true, skips straight to the tabbed
            // index.
            Assert.Equal("NavigateTo<LandingPageViewModel>", await Next());
            await app.Storage.SetData(DataName.CountryID, (byte)1);
            Assert.Equal("NavigateTo<IndexTabbedPageViewModel>", await Next());
            await app.Storage.ClearData(DataName.CountryID);
            lock (app.Stub)
                app.Stub.Settings.Single(s => s.SystemId == 1 && s.SettingName == "HideLandingPage").SettingValue = "true";
            Assert.Equal("NavigateTo<IndexTabbedPageViewModel>", await Next());
        }

        [Fact]
        public async Task List_popups_fill_and_close_the_rewards_split_into_label_and_text_the_map_and_rate_pages_show_theirs()
        {
            await using var app = new AppTestContext(_fixture);

            // The timeout makes a hanging Init fail the test instead of blocking it.
            var list = await app.OpenList<ListPopupViewModel, Dictionary<int, string>>(new Dictionary<int, string> { { 1, "Regular" }, { 2, "Large" } }).WaitAsync(TimeSpan.FromSeconds(10));
            Assert.Equal("Large", list.IdNameList[2]);
            // Selecting an item closes the popup.
            list.SelectListItem.Execute(new KeyValuePair<int, string>(2, "Large"));
            var rewards = await app.OpenList<CustomerRewardsListViewModel, Dictionary<int, string>>(new Dictionary<int, string> { { 1, "Free coffee-after 5 visits" }, { 2, "Birthday treat" } });
            // Each reward text is split at the dash into a label and a text; a text with no dash
            // gets an empty label.
            Assert.Equal(new[] { new KeyValuePair<string, string>("Free coffee", "after 5 visits"), new KeyValuePair<string, string>("", "Birthday treat") }, rewards.RewardsList);
            rewards.CancelPopup.Execute(null);
            // Two HidePopup calls: one from the selection above and one from this cancel.
            await Until(() => app.Names().Count == 2);
            Assert.Equal(new[] { "HidePopup", "HidePopup" }, app.Names());

            var position = new PositionUIModel { Latitude = 51.48192, Longitude = -0.00885, Title = "Greenwich" };
            // The map page keeps the very instance it was given.
            Assert.Same(position, (await app.Open<MapPageViewModel, PositionUIModel>(position)).PositionUIModel);
            // The rate page takes its title and body from the item's text resources.
            var rate = await app.Open<RateAppPageViewModel, CustomerInfoItem>(new CustomerInfoItem { Type = CustomerInfoType.Rate, TitleResource = new S_TextResources { Value = "Enjoying the app?" }, BodyResource = new S_TextResources { Value = "Rate us in the store." } });
            Assert.Equal(("Enjoying the app?", "Rate us in the store."), (rate.Title, rate.Body));
        }

        [Fact]
        public async Task The_mapping_profiles_give_a_wishlist_product_the_channels_of_its_own_menu_and_bag_lines_their_order_items()
        {
            await using var app = new AppTestContext(_fixture);
            var mapper = app.Service<IMapper>();
            // Builds a menu item of a system and menu whose branch menus carry the given sales
            // channels.
            MenuItem Item(int id, int systemId, int menuId, params (int Id, string Name)[] channels) => new MenuItem
            {
                MenuItemID = id,
                ProductVariantID = 22,
                SystemID = systemId,
                MenuCategory = new MenuCategory { MenuID = menuId, Menu = new Menu { MenuID = menuId, BranchMenus = channels.Select(c => new BranchMenu { MenuID = menuId, SystemID = systemId, SalesChannel = new SalesChannel { SalesChannelID = c.Id, ChannelName = c.Name } }).ToList() } }
            };
            // The soup sits on two menus: item 9 in system 1 and item 13 in system 2.
            var soup = new ProductVariant { Name = "Tomato Soup", Images = new List<ProductVariantImage> { new ProductVariantImage { FilePath = "soup.jpg" } }, MenuItems = new List<MenuItem> { Item(9, 1, 1, (1, "Collection")), Item(13, 2, 3, (6, "Lunch delivery")) } };

            // The wishlist entry belongs to system 2, so the mapping picks item 13 and only the
            // channels of that item's menu.
            var wish = mapper.Map<CustomerWishlistUIModel>(new CustomerWishlist { SystemID = 2, ProductVariantID = 22, ProductVariant = soup });
            Assert.Equal((13, "Tomato Soup", "soup.jpg"), (wish.ItemID, wish.ProductName, wish.ProductImage));
            Assert.Equal(new Dictionary<int, string> { { 6, "Lunch delivery" } }, wish.SalesChannelsAvaialbeIn);

            // A bag line's title, quantity and price map to the order item's name, quantity and
            // price.
            var line = mapper.Map<OrderItem>(new BagOrderItemUIModel { ProductTitle = "Latte", ProductQuantity = 2, ProductPrice = 3.1m });
            Assert.Equal(("Latte", 2, 3.1m), (line.Name, line.Quantity, line.Price));
        }
    }
}
