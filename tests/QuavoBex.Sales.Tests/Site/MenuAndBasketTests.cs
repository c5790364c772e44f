/*
 * Drives the whole ordering app through bUnit from the landing page to the menu, the product
 * dialogs and the basket, and checks both the rendered markup and the bag stored under
 * DataName.Bag. Each test opens its own SiteTestContext from the class fixture's shared Globals
 * and disposes it with await using, so stored data and rendered state stay within one test.
 * OpenMenu replays the customer path that the menu tests start from. OpenProduct, Option and
 * AddToBasket then act inside the topmost modal, and StoredBag and HeaderBasket read back what
 * resulted. A few tests render single components directly to pin down how option groups count
 * choices.
 */
using AngleSharp.Dom;
using Blazored.Modal;
using Bunit;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.UIModels;
using QuavoBex.Sales.Tests.Stub;
using QuavoBex.Sales.Web.OnlineOrdering;
using QuavoBex.Sales.Web.OnlineOrderingSharedUI.Components;
using QuavoBex.Sales.Web.OnlineOrderingSharedUI.DataTemplates;
using Xunit;
using static QuavoBex.Sales.Tests.Site.SiteTestContext;

namespace QuavoBex.Sales.Tests.Site
{
    /// <summary>
    /// The menu, a product's options and the basket, as a customer meets them after choosing
    /// collection from the Greenwich branch, against the backend stand-in.
    /// </summary>
    [Collection("Site")]
    public class MenuAndBasketTests : IClassFixture<StubFixture>
    {
        /// <summary>
        /// IClassFixture gives every test in this class the same fixture instance; tests only read
        /// its Globals to build their own site.
        /// </summary>
        private readonly StubFixture _fixture;

        public MenuAndBasketTests(StubFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// Chooses Collection, searches postcode SE10 9BJ, takes the first listed shop and returns
        /// once the menu has rendered. Each Act comes after a WaitFor on the element it touches,
        /// because the page fills in after asynchronous loads and acting earlier would find no
        /// element.
        /// </summary>
        private static IRenderedComponent<App> OpenMenu(SiteTestContext site)
        {
            var app = site.Open("/");
            WaitFor(app, () => Assert.NotEmpty(app.FindAll(".big-button")));
            Act(app, () => app.FindAll(".big-button").First(b => b.TextContent == "Collection").Click());
            WaitFor(app, () => app.Find("#Postcode"));
            Act(app, () => app.Find("#Postcode").Change("SE10 9BJ"));
            Act(app, () => app.Find("#wf-form-Postcode-Form").Submit());
            // Find on the shop buttons below takes the first match, so Greenwich must be the first
            // heading before the click.
            WaitFor(app, () => Assert.Equal("Greenwich", app.Find(".ssl-item-heading").TextContent));
            Act(app, () => app.Find(".ssl-item-buttons button").Click());
            // Three sections are the Burgers, Sides and Drinks categories asserted in the first
            // test; returning sooner could hand tests a partly rendered menu.
            WaitFor(app, () => Assert.Equal(3, app.FindAll(".menu-page-section").Count));
            return app;
        }

        /// <summary>
        /// Matches the tile name exactly rather than with Contains, so "Cola" cannot pick "Large
        /// Cola". It then waits until the product modal's heading shows that same name.
        /// </summary>
        private static void OpenProduct(IRenderedComponent<App> app, string name)
        {
            Act(app, () => app.FindAll(".mps-grid-item").First(t => t.QuerySelector(".mps-grid-item-name").TextContent == name).Click());
            WaitFor(app, () => Assert.Equal(name, app.Find("#modal-product-details .modal-heading").TextContent));
        }

        /// <summary>
        /// The input of the option of that name in the topmost modal.
        /// </summary>
        private static IElement Option(IRenderedComponent<App> app, string name) =>
            app.FindAll(".blazored-modal").Last().QuerySelectorAll("label, .pdsi-counter").First(l => l.TextContent.Contains(name)).QuerySelector("input, .counter-plus");

        /// <summary>
        /// Does not wait after the click, so callers follow it with a WaitFor on either the error
        /// message or the dialog closing.
        /// </summary>
        private static void AddToBasket(IRenderedComponent<App> app)
        {
            Act(app, () => app.FindAll("#modal-product-details button").First(b => b.TextContent == "Add to basket").Click());
        }

        /// <summary>
        /// Joins the header's item count and total with a space, for example "2 £22.90". The count
        /// follows quantities, not lines: the basket test sees it go from 2 to 3 when one line's
        /// counter rises.
        /// </summary>
        private static string HeaderBasket(IRenderedComponent<App> app) =>
            app.Find(".basket-num").TextContent + " " + app.Find(".header-controls .ms-custom").TextContent;

        /// <summary>
        /// Reads the bag from local storage rather than from the screen, so tests confirm what was
        /// persisted and not only what is shown.
        /// </summary>
        private static async Task<BagUIModel> StoredBag(SiteTestContext site) =>
            await site.Service<ILocalStorageService>().GetData<BagUIModel>(DataName.Bag);

        [Fact]
        public async Task The_menu_shows_the_branchs_categories_with_their_products_and_a_category_scrolls_to_its_section()
        {
            await using var site = new SiteTestContext(_fixture.Globals);
            var app = OpenMenu(site);

            Assert.Equal(new[] { "Burgers", "Sides", "Drinks" }, app.FindAll(".mpn-item-link").Select(l => l.TextContent));
            var sections = app.FindAll(".menu-page-section");
            // Section ids are the category ids; 3, the Drinks id, is the value expected in the
            // scroll call below.
            Assert.Equal(new[] { "1", "2", "3" }, sections.Select(s => s.Id));
            Assert.Equal(new[] { "Cola", "Large Cola", "Lemonade" }, sections[2].QuerySelectorAll(".mps-grid-item-name").Select(n => n.TextContent));
            Assert.Equal("£8.95", sections[0].QuerySelector(".mps-grid-item-price").TextContent);

            Act(app, () => app.FindAll(".mpn-item-link").First(l => l.TextContent == "Drinks").Click());

            // The click is checked through bUnit's recorded JS interop calls: there must be
            // exactly one call to the scroll function, and its single argument must be the Drinks
            // section id 3.
            var scroll = site.Context.JSInterop.Invocations["BlazorScrollToIdForPagesONLY"].Single();
            Assert.Equal(3, scroll.Arguments.Single());
        }

        [Fact]
        public async Task A_product_is_added_only_with_its_required_choice_and_goes_to_the_basket_with_its_options_and_quantity()
        {
            await using var site = new SiteTestContext(_fixture.Globals);
            var app = OpenMenu(site);
            OpenProduct(app, "Classic Burger");
            Assert.Equal("£8.95", app.Find(".product-details-price").TextContent);
            Assert.Equal(new[] { "Cooking", "Extras" }, app.FindAll("#modal-product-details .pds-heading").Select(h => h.FirstChild.TextContent));

            // Adding before a cooking choice is made must show the required-choice error and leave
            // the stored bag without items.
            AddToBasket(app);
            WaitFor(app, () => Assert.Equal("Cooking is required", app.Find("#modal-product-details .form-error-message").TextContent));
            Assert.False((await StoredBag(site)).HasItems);

            Act(app, () => Option(app, "Medium").Change("on"));
            WaitFor(app, () => Assert.Empty(app.FindAll(".form-error-message")));
            Act(app, () => Option(app, "Cheddar").Change(true));
            Act(app, () => Option(app, "Bacon").Change(true));
            // The burger's options are radios and checkboxes only, so the first counter in the
            // dialog is the product quantity, raised here from 1 to 2.
            Act(app, () => app.Find("#modal-product-details .counter-plus").Click());
            WaitFor(app, () => Assert.Equal("2", app.Find("#modal-product-details .counter-value").TextContent));
            AddToBasket(app);

            WaitFor(app, () => Assert.Empty(app.FindAll("#modal-product-details")));
            var line = (await StoredBag(site)).BagOrderItems.Single();
            Assert.Equal("Classic Burger", line.ProductTitle);
            Assert.Equal(2, line.ProductQuantity);
            Assert.Equal(new[] { "Medium", "Cheddar", "Bacon" }, line.ProductOptions.Select(o => o.Name));
            // 22.90 is 2 × 11.45, which is the asserted £8.95 base plus £2.50 for Cheddar and
            // Bacon together.
            Assert.Equal(22.90m, line.ProductTotal);
            WaitFor(app, () => Assert.Equal("2 £22.90", HeaderBasket(app)));
        }

        [Fact]
        public async Task Extras_keep_to_their_maximum_and_an_extra_with_its_own_choices_asks_for_them()
        {
            await using var site = new SiteTestContext(_fixture.Globals);
            var app = OpenMenu(site);
            OpenProduct(app, "Classic Burger");
            Act(app, () => Option(app, "Well done").Change("on"));
            Act(app, () => Option(app, "Cheddar").Change(true));
            Act(app, () => Option(app, "Bacon").Change(true));

            // Cheddar and Bacon already fill the group's maximum of two, so a third checkbox is
            // refused and stays unchecked.
            Act(app, () => Option(app, "Jalapenos").Change(true));
            WaitFor(app, () => Assert.False(Option(app, "Jalapenos").HasAttribute("checked")));

            // Sauce pot carries its own choices, so ticking it opens a second modal on top. Option
            // reaches into that modal because it picks the last .blazored-modal.
            Act(app, () => Option(app, "Sauce pot").Change(true));
            WaitFor(app, () => Assert.Equal("Sauce pot", app.FindAll(".blazored-modal").Last().QuerySelector(".modal-heading").TextContent));
            Act(app, () => Option(app, "BBQ sauce").Change("on"));
            // Closing the inner modal must leave the product dialog open, and the sauce chosen
            // inside it is listed in the dialog's second options list.
            Act(app, () => app.FindAll(".blazored-modal").Last().QuerySelector(".modal-close").Click());
            WaitFor(app, () => Assert.Single(app.FindAll(".blazored-modal")));
            WaitFor(app, () => Assert.Contains("BBQ sauce", app.FindAll("#modal-product-details .pds-list")[1].TextContent));

            // Three extras are one more than the group allows, so nothing is added.
            AddToBasket(app);
            WaitFor(app, () => Assert.Equal("Max Number of selection 2 items", app.Find("#modal-product-details .form-error-message").TextContent));
            Assert.False((await StoredBag(site)).HasItems);

            // Dropping Bacon leaves Cheddar and Sauce pot, which is within the maximum, so this
            // attempt is added.
            Act(app, () => Option(app, "Bacon").Change(false));
            AddToBasket(app);
            WaitFor(app, () => Assert.Empty(app.FindAll("#modal-product-details")));
            var line = (await StoredBag(site)).BagOrderItems.Single();
            Assert.Equal(new[] { "Well done", "Cheddar", "Sauce pot", "BBQ sauce" }, line.ProductOptions.Select(o => o.Name));
            // 10.35 is one burger: the £8.95 base plus £1.40 for the options that are still
            // chosen.
            Assert.Equal(10.35m, line.ProductTotal);
        }

        [Fact]
        public async Task An_option_that_costs_something_shows_its_price_and_a_free_one_none()
        {
            await using var site = new SiteTestContext(_fixture.Globals);
            var app = OpenMenu(site);
            OpenProduct(app, "Classic Burger");
            // Free options render no price element and read as "" through OptionPrices; the two
            // leading blanks are the cooking choices.
            Assert.Equal(new[] { "", "", "+£1.00", "+£1.50", "+£0.50", "+£0.40" }, OptionPrices(app));

            // Closing the burger first means the next assertions read only the Fries dialog.
            Act(app, () => app.Find("#modal-product-details .modal-close").Click());
            WaitFor(app, () => Assert.Empty(app.FindAll("#modal-product-details")));
            OpenProduct(app, "Fries");
            Assert.Equal(new[] { "+£0.30", "+£0.50", "+£0.50" }, OptionPrices(app));
        }

        /// <summary>
        /// Yields one entry per option item, using "" when the item has no .pds-item-price element,
        /// so the positions line up with the items.
        /// </summary>
        private static IEnumerable<string> OptionPrices(IRenderedComponent<App> app) =>
            app.FindAll("#modal-product-details .pds-item").Select(i => i.QuerySelector(".pds-item-price")?.TextContent ?? "");

        [Fact]
        public async Task A_product_whose_optional_choices_fell_short_is_added_once_they_are_given_up()
        {
            await using var site = new SiteTestContext(_fixture.Globals);
            var app = OpenMenu(site);
            OpenProduct(app, "Onion Rings");
            Act(app, () => Option(app, "Ketchup").Change(true));
            AddToBasket(app);
            // A single Ketchup is below the group's minimum of two, so adding is refused.
            WaitFor(app, () => Assert.Equal("Min Number of selection 2 items", app.Find("#modal-product-details .form-error-message").TextContent));

            // With no choice at all the optional group no longer blocks, and the product is added
            // without options.
            Act(app, () => Option(app, "Ketchup").Change(false));
            AddToBasket(app);
            WaitFor(app, () => Assert.Empty(app.FindAll("#modal-product-details")));
            Assert.Equal(new[] { "Onion Rings" }, (await StoredBag(site)).BagOrderItems.Select(l => l.ProductTitle));
        }

        [Fact]
        public async Task Option_groups_count_the_choices_they_start_with_and_a_required_one_wants_a_choice()
        {
            await using var site = new SiteTestContext(_fixture.Globals);
            var extras = new List<OptionItemUIModel> { new() { ProductVariantID = 12, Name = "Cheddar", IsChecked = true }, new() { ProductVariantID = 13, Name = "Bacon" }, new() { ProductVariantID = 14, Name = "Jalapenos" } };
            // Rendered alone with Cheddar already checked and a maximum of two, so the starting
            // choice counts: Bacon fits and Jalapenos does not.
            var checkBoxes = site.Context.Render<ProducDetails_CheckBoxGroup>(p => p.Add(g => g.ValuesList, extras).Add(g => g.maxQuantity, (short)2));
            checkBoxes.FindAll("input")[1].Change(true);
            checkBoxes.FindAll("input")[2].Change(true);
            Assert.Equal(new[] { true, true, false }, checkBoxes.FindAll("input").Select(i => i.HasAttribute("checked")));

            var dips = new List<OptionItemUIModel> { new() { ProductVariantID = 16, Name = "Ketchup", Quantity = 2 }, new() { ProductVariantID = 17, Name = "Garlic mayo" } };
            // Ketchup starts at quantity 2, which already meets the maximum of two, so Garlic
            // mayo's plus click leaves it at 0.
            var counters = site.Context.Render<ProducDetails_CounterItemsGroup>(p => p.Add(g => g.ValuesList, dips).Add(g => g.maxQuantity, (short)2));
            counters.FindAll(".counter-plus")[1].Click();
            Assert.Equal(new[] { "2", "0" }, counters.FindAll(".counter-value").Select(v => v.TextContent));

            var cooking = new List<OptionItemUIModel> { new() { ProductVariantID = 10, Name = "Medium" } };
            var radios = site.Context.Render<ProducDetails_RadioBtnsGroup>(p => p.Add(g => g.ValuesList, cooking).Add(g => g.isRequired, true));
            // A required radio group with nothing chosen marks its section in-valid once it loses
            // focus.
            radios.Find(".product-details-section").Blur();
            radios.WaitForAssertion(() => Assert.Contains("in-valid", radios.Find(".product-details-section").ClassList));
        }

        [Fact]
        public async Task A_menu_tile_given_another_product_opens_that_product()
        {
            await using var site = new SiteTestContext(_fixture.Globals);
            // The tile sits inside CascadingBlazoredModal so that it has a modal to open the
            // product in.
            var menu = site.Context.Render<CascadingBlazoredModal>(p => p.AddChildContent<MenuItemsListDataTemplate>(t => t.Add(i => i.MenuItem, new ProductListItemUIModel { ItemID = 1, ProductName = "Classic Burger" })));
            // Re-rendering with a new MenuItem must change which product the click opens; the
            // assertion expects Fries, not the first Classic Burger.
            menu.FindComponent<MenuItemsListDataTemplate>().Render(t => t.Add(i => i.MenuItem, new ProductListItemUIModel { ItemID = 4, ProductName = "Fries" }));

            menu.Find(".mps-grid-item").Click();
            menu.WaitForAssertion(() => Assert.Equal("Fries", menu.Find("#modal-product-details .modal-heading").TextContent));
        }

        [Fact]
        public async Task Counted_choices_add_up_to_the_groups_maximum()
        {
            await using var site = new SiteTestContext(_fixture.Globals);
            var app = OpenMenu(site);
            OpenProduct(app, "Fries");

            Act(app, () => Option(app, "Ketchup").Click());
            Act(app, () => Option(app, "Ketchup").Click());
            Act(app, () => Option(app, "Garlic mayo").Click());
            // Two Ketchups and one Garlic mayo make three, after which every plus button in the
            // group is disabled.
            WaitFor(app, () => Assert.All(app.FindAll("#modal-product-details .pds-list .counter-plus"), plus => Assert.True(plus.HasAttribute("disabled"))));
            Assert.Equal(new[] { "2", "1", "0" }, app.FindAll("#modal-product-details .pds-list .counter-value").Select(v => v.TextContent));

            AddToBasket(app);
            WaitFor(app, () => Assert.Empty(app.FindAll("#modal-product-details")));
            var line = (await StoredBag(site)).BagOrderItems.Single();
            Assert.Equal(new[] { "Ketchup:2", "Garlic mayo:1" }, line.ProductOptions.Select(o => $"{o.Name}:{o.Quantity}"));
            // 4.05 is the £2.95 Fries base (the basket test's £3.25 line less its £0.30 Ketchup),
            // plus 2 × £0.30 for Ketchup and £0.50 for Garlic mayo.
            Assert.Equal(4.05m, line.ProductTotal);
        }

        [Fact]
        public async Task The_basket_lists_its_lines_counters_change_and_remove_them_and_reviewing_asks_to_sign_in()
        {
            await using var site = new SiteTestContext(_fixture.Globals);
            var app = OpenMenu(site);
            OpenProduct(app, "Fries");
            Act(app, () => Option(app, "Ketchup").Click());
            AddToBasket(app);
            WaitFor(app, () => Assert.Empty(app.FindAll("#modal-product-details")));
            OpenProduct(app, "Cola");
            AddToBasket(app);
            // £5.24 is £3.25 for Fries with Ketchup plus £1.99 for Cola, two items in all.
            WaitFor(app, () => Assert.Equal("2 £5.24", HeaderBasket(app)));

            Act(app, () => app.Find(".header-controls button").Click());
            WaitFor(app, () => Assert.Equal(2, app.FindAll(".boi-item").Count));
            Assert.Equal(new[] { "Fries", "Cola" }, app.FindAll(".boi-item-heading").Select(h => h.TextContent));
            Assert.Equal("Ketchup (+£0.30) ", app.Find(".boi-cl-item-text").TextContent);
            Assert.Equal(new[] { "£ 3.25", "£ 1.99" }, app.FindAll(".boi-item-price").Select(p => p.TextContent));
            Assert.Equal(new[] { "Service Charge £0.00", "Total Price £5.24" }, app.FindAll(".basket-total-price").Select(t => t.TextContent));

            // Index 1 is the Cola line; its plus raises it to 2, making the line £3.98 and the
            // total £3.25 + £3.98 = £7.23.
            Act(app, () => app.FindAll(".boi-item .counter-plus")[1].Click());
            WaitFor(app, () => Assert.Equal("Total Price £7.23", app.FindAll(".basket-total-price")[1].TextContent));
            Assert.Equal("£ 3.98", app.FindAll(".boi-item-price")[1].TextContent);
            WaitFor(app, () => Assert.Equal("3 £7.23", HeaderBasket(app)));

            // The first minus returns Cola to 1. A second minus at quantity 1 removes the line
            // instead of leaving it at zero.
            Act(app, () => app.FindAll(".boi-item .counter-minus")[1].Click());
            WaitFor(app, () => Assert.Equal("Total Price £5.24", app.FindAll(".basket-total-price")[1].TextContent));
            Act(app, () => app.FindAll(".boi-item .counter-minus")[1].Click());
            WaitFor(app, () => Assert.Equal(new[] { "Fries" }, app.FindAll(".boi-item-heading").Select(h => h.TextContent)));
            WaitFor(app, () => Assert.Equal("Total Price £3.25", app.FindAll(".basket-total-price")[1].TextContent));
            WaitFor(app, () => Assert.Equal("1 £3.25", HeaderBasket(app)));
            Assert.Equal(new[] { "Fries" }, (await StoredBag(site)).BagOrderItems.Select(l => l.ProductTitle));

            // In this context reviewing opens the sign-in modal instead of moving on, and the URI
            // stays at /basket.
            Act(app, () => app.FindAll(".basket-controls button").First(b => b.TextContent.Contains("Review Your Order")).Click());
            WaitFor(app, () => Assert.Equal("Sign In", app.Find("#modal-sign-in .modal-heading").TextContent));
            Assert.Equal("http://demo.localhost/basket", site.Navigation.Uri);
        }

        [Fact]
        public async Task The_basket_total_adds_the_channels_service_charge_worked_out_again_on_each_change()
        {
            await using var site = new SiteTestContext(_fixture.Globals);
            // Storage is seeded before Open, so the basket page starts from sales channel 3,
            // branch 1 and a ready bag.
            var storage = site.Service<ILocalStorageService>();
            await storage.SetData(DataName.SalesChannelID, 3);
            await storage.SetData(DataName.BranchID, 1);
            var bag = new BagUIModel { CurrencySymbol = "£" };
            // The line comes to 2 × (£10 + £1.50 Bacon) = £23.00.
            bag.AddItemToOrder(new BagOrderItemUIModel
            {
                ProductVariantID = 2,
                ProductTitle = "Cheeseburger",
                ProductPrice = 10m,
                ProductQuantity = 2,
                ProductOptions = new List<OptionItemUIModel> { new OptionItemUIModel { Name = "Bacon", Price = 1.5m, Quantity = 1, IsChecked = true } }
            }, false);
            await storage.SetData(DataName.Bag, bag);

            var app = site.Open("/basket");
            // The £2.30 charge is a tenth of £23.00, which gives a total of £25.30.
            WaitFor(app, () => Assert.Equal(new[] { "Service Charge £2.30", "Total Price £25.30" }, app.FindAll(".basket-total-price").Select(t => t.TextContent)));

            Act(app, () => app.Find(".boi-item .counter-plus").Click());
            // At quantity 3 the goods come to £34.50, the charge is worked out again as £3.45, and
            // the total is £37.95.
            WaitFor(app, () => Assert.Equal(new[] { "Service Charge £3.45", "Total Price £37.95" }, app.FindAll(".basket-total-price").Select(t => t.TextContent)));
        }
    }
}
