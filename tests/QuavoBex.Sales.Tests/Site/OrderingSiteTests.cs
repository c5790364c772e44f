using Bunit;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.UIModels;
using QuavoBex.Sales.Tests.Stub;
using QuavoBex.Sales.Web.OnlineOrderingSharedUI.Services;
using Xunit;
using static QuavoBex.Sales.Tests.Site.SiteTestContext;

namespace QuavoBex.Sales.Tests.Site
{
    /// <summary>
    /// The ordering site's first screens, against the backend stand-in.
    /// </summary>
    [Collection("Site")]
    public class OrderingSiteTests : IClassFixture<StubFixture>
    {
        /// <summary>
        /// Shared by the class's tests through IClassFixture; only its Globals are used, to build
        /// each test's own site.
        /// </summary>
        private readonly StubFixture _fixture;

        public OrderingSiteTests(StubFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// Waits for both the channel buttons and the footer links, which appear separately, and
        /// some tests rely on each of them.
        /// </summary>
        private static IRenderedComponent<Web.OnlineOrdering.App> OpenLandingPage(SiteTestContext site)
        {
            var app = site.Open("/");
            WaitFor(app, () =>
            {
                Assert.NotEmpty(app.FindAll(".big-button"));
                Assert.NotEmpty(app.FindAll(".footer-menu-item-link"));
            });
            return app;
        }

        /// <summary>
        /// Picks the channel button by its exact text and waits for the postcode field that the
        /// choice reveals.
        /// </summary>
        private static void ChooseChannel(IRenderedComponent<Web.OnlineOrdering.App> app, string channel)
        {
            Act(app, () => app.FindAll(".big-button").First(b => b.TextContent == channel).Click());
            WaitFor(app, () => app.Find("#Postcode"));
        }

        /// <summary>
        /// Fills the desktop postcode field and submits its form without waiting; callers then wait
        /// for the shop list or the error.
        /// </summary>
        private static void SearchPostcode(IRenderedComponent<Web.OnlineOrdering.App> app, string postcode)
        {
            Act(app, () => app.Find("#Postcode").Change(postcode));
            Act(app, () => app.Find("#wf-form-Postcode-Form").Submit());
        }

        /// <summary>
        /// Shop headings in the order shown, which the tests expect to be nearest first.
        /// </summary>
        private static IEnumerable<string> ListedShops(IRenderedComponent<Web.OnlineOrdering.App> app) =>
            app.FindAll(".ssl-item-heading").Select(h => h.TextContent);

        [Fact]
        public async Task The_landing_page_offers_the_channels_and_a_choice_shows_the_postcode_search()
        {
            await using var site = new SiteTestContext(_fixture.Globals);
            var app = OpenLandingPage(site);

            Assert.Equal(new[] { "Collection", "Delivery" }, app.FindAll(".big-button").Select(b => b.TextContent));
            ChooseChannel(app, "Delivery");

            // The chosen channel's button gains the active class, and Delivery is stored as sales
            // channel 2.
            Assert.Equal("big-button active", app.FindAll(".big-button")[1].ClassName);
            Assert.Equal(2, await site.Service<ILocalStorageService>().GetData<int>(DataName.SalesChannelID));
        }

        [Fact]
        public async Task A_postcode_lists_the_channels_branches_nearest_first_and_one_is_shown_on_the_map()
        {
            await using var site = new SiteTestContext(_fixture.Globals);
            var app = OpenLandingPage(site);
            ChooseChannel(app, "Collection");

            SearchPostcode(app, "nw1 7jh");

            WaitFor(app, () => Assert.Equal(new[] { "Camden", "Soho", "Greenwich" }, ListedShops(app)));
            Act(app, () => app.FindAll(".ssl-item-map-link")[0].Click());
            WaitFor(app, () => Assert.Equal("Camden", app.Find("#modal-google-maps .modal-heading").TextContent));
            // initMap must be called once, with the branch name, latitude and longitude compared
            // as a single argument array.
            var initMap = site.Context.JSInterop.Invocations["initMap"].Single();
            Assert.Equal(new object[] { "Camden", 51.53705, -0.14068 }, initMap.Arguments);
        }

        [Fact]
        public async Task Enter_in_the_mobile_postcode_field_lists_the_branches()
        {
            await using var site = new SiteTestContext(_fixture.Globals);
            var app = OpenLandingPage(site);
            ChooseChannel(app, "Collection");

            // The mobile search has its own field, #name, and its own form, apart from the desktop
            // #Postcode form.
            Act(app, () => app.Find("#name").Change("SE10 9BJ"));
            Act(app, () => app.Find(".search-form-mobile form").Submit());

            WaitFor(app, () => Assert.Equal("Greenwich", ListedShops(app).First()));
        }

        [Fact]
        public async Task An_empty_or_unknown_postcode_gets_its_message_and_the_devices_position_lists_branches()
        {
            await using var site = new SiteTestContext(_fixture.Globals);
            // Answers the page's GetGeoCoordinates call with a successful position. It is set up
            // before the app opens, so it is in place when the location link is clicked.
            site.Context.JSInterop.Setup<OnlineOrderingEnvironmentInfoService.WebGeolocationResult>("GetGeoCoordinates", _ => true)
                .SetResult(new OnlineOrderingEnvironmentInfoService.WebGeolocationResult { result = "success", latitude = 51.482, longitude = -0.009 });
            var app = OpenLandingPage(site);
            ChooseChannel(app, "Delivery");

            // Submitting with the field empty gives the empty-postcode message before any search
            // happens.
            Act(app, () => app.Find("#wf-form-Postcode-Form").Submit());
            WaitFor(app, () => Assert.Equal("Please enter your postcode", app.Find(".form-error-message").TextContent));
            SearchPostcode(app, "ZZ1 1ZZ");
            // An unknown postcode shows its own message and lists no shops.
            WaitFor(app, () => Assert.StartsWith("We could not find that postcode", app.Find(".form-error-message").TextContent));
            Assert.Empty(ListedShops(app));

            Act(app, () => app.Find(".use-my-location-link").Click());
            // For Delivery the device's position lists Soho and then Camden, and the earlier error
            // message is cleared.
            WaitFor(app, () => Assert.Equal(new[] { "Soho", "Camden" }, ListedShops(app)));
            Assert.Empty(app.FindAll(".form-error-message"));
        }

        [Fact]
        public async Task Choosing_a_branch_stores_it_opens_the_menu_and_the_header_shows_it()
        {
            await using var site = new SiteTestContext(_fixture.Globals);
            var app = OpenLandingPage(site);
            ChooseChannel(app, "Collection");
            SearchPostcode(app, "SE10 9BJ");
            WaitFor(app, () => Assert.Equal("Greenwich", ListedShops(app).First()));

            // The first Select button belongs to Greenwich, the first listed shop.
            Act(app, () => app.Find(".ssl-item-buttons button").Click());

            WaitFor(app, () => Assert.Equal("http://demo.localhost/menu", site.Navigation.Uri));
            WaitFor(app, () => Assert.Contains("Greenwich", app.Find(".hd-item-text-span").TextContent));
            var storage = site.Service<ILocalStorageService>();
            // The choice stores branch id 3, menu id 1 and the branch location, whose provider
            // location id is 103.
            Assert.Equal(3, await storage.GetData<int>(DataName.BranchID));
            Assert.Equal(1, await storage.GetData<int>(DataName.MenuID));
            Assert.Equal(103, (await storage.GetData<LocationListItemUIModel>(DataName.BranchLocation)).ProviderLocationID);
        }

        [Fact]
        public async Task Another_branch_with_a_full_bag_asks_first_and_confirming_empties_the_bag()
        {
            await using var site = new SiteTestContext(_fixture.Globals);
            var app = OpenLandingPage(site);
            ChooseChannel(app, "Collection");
            var storage = site.Service<ILocalStorageService>();
            // Branch 1 and a one-item bag are stored after the channel choice but before the
            // search, so choosing Greenwich, branch 3, meets a bag from another branch.
            await storage.SetData(DataName.BranchID, 1);
            var bag = new BagUIModel();
            bag.AddItemToOrder(new BagOrderItemUIModel { ProductVariantID = 1, ProductQuantity = 1, ProductPrice = 5m }, false);
            await storage.SetData(DataName.Bag, bag);
            SearchPostcode(app, "SE10 9BJ");
            WaitFor(app, () => Assert.Equal("Greenwich", ListedShops(app).First()));

            Act(app, () => app.Find(".ssl-item-buttons button").Click());
            // Instead of going to the menu, the site first asks in the Change location dialog;
            // Continue accepts.
            WaitFor(app, () => Assert.Equal("Change location", app.Find("#modal-generic-action .modal-heading").TextContent));
            Act(app, () => app.FindAll("#modal-generic-action button").First(b => b.TextContent == "Continue").Click());

            WaitFor(app, () => Assert.Empty(app.FindAll("#modal-generic-action")));
            WaitFor(app, () => Assert.Equal("http://demo.localhost/menu", site.Navigation.Uri));
            Assert.Equal(3, await storage.GetData<int>(DataName.BranchID));
            // Confirming stores branch 3 and leaves the stored bag without items.
            Assert.False((await storage.GetData<BagUIModel>(DataName.Bag)).HasItems);
        }

        [Fact]
        public async Task The_footer_links_open_the_terms_and_the_faq()
        {
            await using var site = new SiteTestContext(_fixture.Globals);
            var app = OpenLandingPage(site);
            Assert.Equal(new[] { "Terms", "Privacy", "FAQs" }, app.FindAll(".footer-menu-item-link").Select(l => l.TextContent));

            // Link 0 is Terms and link 2 is FAQs, going by the labels asserted above.
            Act(app, () => app.FindAll(".footer-menu-item-link")[0].Click());
            WaitFor(app, () => Assert.Equal("Terms and Conditions", app.Find(".sub-header-heading").TextContent));
            Assert.StartsWith("1. Orders are accepted", app.Find(".page-grey-card pre").TextContent);

            Act(app, () => app.FindAll(".footer-menu-item-link")[2].Click());
            WaitFor(app, () => Assert.Equal("Frequently Asked Questions", app.Find(".sub-header-heading").TextContent));
            // The questions arrive after the heading, so the test waits for all three before
            // reading the first.
            WaitFor(app, () => Assert.Equal(3, app.FindAll(".page-grey-card h3").Count));
            Assert.Equal("How long does collection take?", app.Find(".page-grey-card h3").TextContent);
        }

        [Fact]
        public async Task Messages_and_errors_show_in_the_dialog_and_its_button_closes_it()
        {
            await using var site = new SiteTestContext(_fixture.Globals);
            var app = OpenLandingPage(site);
            var dialogs = site.Service<IDialogService>();

            // The service is called through InvokeAsync so its rendering runs on the renderer's
            // dispatcher; the exception's message must appear in the modal content.
            await app.InvokeAsync(() => dialogs.ShowError(new Exception("The kitchen is closed."), "Sorry", "OK", null));
            WaitFor(app, () => Assert.Equal("Sorry", app.Find("#modal-generic-action .modal-heading").TextContent));
            Assert.Contains("The kitchen is closed.", app.Find("#modal-generic-action .modal-content").TextContent);
            Act(app, () => app.Find("#modal-generic-action button").Click());
            WaitFor(app, () => Assert.Empty(app.FindAll("#modal-generic-action")));

            // The offline notice uses the same generic dialog and is closed here with its close
            // control rather than a button.
            await app.InvokeAsync(() => site.Service<INavService>().ShowOfflinePage());
            WaitFor(app, () => Assert.Equal("You are offline", app.Find("#modal-generic-action .modal-heading").TextContent));
            Act(app, () => app.Find("#modal-generic-action .modal-close").Click());
            WaitFor(app, () => Assert.Empty(app.FindAll("#modal-generic-action")));
        }

        [Fact]
        public async Task A_confirm_dialog_tells_the_caller_which_button_was_chosen()
        {
            await using var site = new SiteTestContext(_fixture.Globals);
            var app = OpenLandingPage(site);
            var dialogs = site.Service<IDialogService>();
            var answers = new List<bool>();

            foreach (var button in new[] { "No", "Yes" })
            {
                // Captured inside InvokeAsync and awaited only after the click, since the task
                // completes once a button is chosen.
                Task<bool> asked = null;
                // ShowMessage both returns the answer through the task and passes it to the
                // callback, so both paths are checked.
                await app.InvokeAsync(() => { asked = dialogs.ShowMessage("Empty the basket?", "Basket", "Yes", "No", answers.Add); });
                WaitFor(app, () => Assert.Equal("Basket", app.Find("#modal-generic-action .modal-heading").TextContent));
                Act(app, () => app.FindAll("#modal-generic-action button").Single(b => b.TextContent == button).Click());
                // No must give false and Yes must give true.
                Assert.Equal(button == "Yes", await asked);
                WaitFor(app, () => Assert.Empty(app.FindAll("#modal-generic-action")));
            }

            // The callback received both answers in the order they were clicked.
            Assert.Equal(new[] { false, true }, answers);
        }
    }
}
