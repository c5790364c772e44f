/*
 * Exercises ordering end to end. A basket and channel settings are written into local storage, and
 * the review page is opened. Checkout sends the browser to the gateway page, which is fetched over
 * real HTTP, and that page's return link is then opened in a new SiteTestContext sharing the first
 * one's storage service. Rendered totals are read through Totals and checked against the basket: 2
 * × 8.95 + 8.50 = 26.40. The stub's StubStore is read for order state and also changed (MarkPaid,
 * Vouchers.Add). Every access to it happens inside lock (Store).
 */
using System.Net;
using System.Text.RegularExpressions;
using Bunit;
using Microsoft.Extensions.DependencyInjection;
using QuavoBex.Sales.Api.Stub;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Core.UIModels;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Tests.Stub;
using QuavoBex.Sales.Web.OnlineOrderingSharedUI.Services;
using Xunit;
using static QuavoBex.Sales.Tests.Site.SiteTestContext;
using App = QuavoBex.Sales.Web.OnlineOrdering.App;

namespace QuavoBex.Sales.Tests.Site
{
    /// <summary>
    /// Jane's checkout, paying on the billing stand-in's page, her orders and her promotions,
    /// against the backend stand-in.
    /// </summary>
    [Collection("Site")]
    public class CheckoutTests : IClassFixture<StubFixture>
    {
        /// <summary>
        /// The same fixture instance serves every test in the class, so orders created by one test
        /// stay in the store for later tests.
        /// </summary>
        private readonly StubFixture _fixture;

        public CheckoutTests(StubFixture fixture)
        {
            _fixture = fixture;
        }

        /// <summary>
        /// The fixture's store, which tests both assert on and change, always under lock (Store).
        /// </summary>
        private StubStore Store => _fixture.Stub.Store;

        private static async Task SignIn(SiteTestContext site) =>
            Assert.True((await site.Service<IAccountService>().SignIn("jane@example.com", "Password1!")).Success);

        /// <summary>
        /// Jane signed in, with two Classic Burgers and a Veggie Burger (£26.40) from the Soho branch
        /// in her basket, on the order review page.
        /// </summary>
        private static async Task<IRenderedComponent<App>> OpenReview(SiteTestContext site, int salesChannelID, SalesChannelType type)
        {
            // Branch, channel, channel type and basket are all written before Open, so the review
            // page finds them on its first render.
            await SignIn(site);
            var storage = site.Service<ILocalStorageService>();
            await storage.SetData(DataName.BranchID, 1);
            await storage.SetData(DataName.SalesChannelID, salesChannelID);
            await storage.SetData(DataName.SalesChannelType, type);
            // The basket's currency symbol and code are set here; the totals rendered with "£"
            // come from this basket.
            var bag = new BagUIModel { CurrencySymbol = "£", CurrencyCode = "GBP" };
            bag.AddItemToOrder(new BagOrderItemUIModel { ProductVariantID = 1, ProductTitle = "Classic Burger", ProductPrice = 8.95m, ProductQuantity = 2, ProductCurrencySymbol = "£" }, false);
            bag.AddItemToOrder(new BagOrderItemUIModel { ProductVariantID = 3, ProductTitle = "Veggie Burger", ProductPrice = 8.50m, ProductQuantity = 1, ProductCurrencySymbol = "£" }, false);
            await storage.SetData(DataName.Bag, bag);
            var app = site.Open("/orderReview");
            // Waiting for both basket lines confirms the stored basket was loaded before the
            // caller acts.
            WaitFor(app, () => Assert.Equal(new[] { "2 x Classic Burger", "1 x Veggie Burger" }, app.FindAll(".maod-name").Select(n => n.TextContent)));
            return app;
        }

        /// <summary>
        /// The total rows of the review or the placed order, e.g. "Sub Total £26.40".
        /// </summary>
        private static IEnumerable<string> Totals(IRenderedComponent<App> app) =>
            app.FindAll(".maod-item").Where(i => i.QuerySelector(".maod-subtotal") != null)
                .Select(i => $"{i.QuerySelector(".maod-subtotal").TextContent} {i.QuerySelector(".maod-price").TextContent}");

        /// <summary>
        /// Picks the option at index 1. Leaving the initial option selected makes checkout show
        /// "Please choose a collection time." instead.
        /// </summary>
        private static void ChooseFirstTime(IRenderedComponent<App> app) =>
            Act(app, () => app.Find(".review-order-section select").Change(app.FindAll(".review-order-section select option")[1].GetAttribute("value")));

        /// <summary>
        /// The Checkout control is an input found by its value attribute.
        /// </summary>
        private static void Checkout(IRenderedComponent<App> app) => Act(app, () => app.Find("input[value=Checkout]").Click());

        /// <summary>
        /// Checks out with the first time and waits for the browser to be sent to the billing
        /// stand-in's page; gives what the page says and where its Return link goes.
        /// </summary>
        private static async Task<(string State, string Return)> PayOnGatewayPage(SiteTestContext site, IRenderedComponent<App> app)
        {
            // Waits for the payment modal's link to the gateway path, then checks inside Act that
            // navigation has gone to exactly that link.
            ChooseFirstTime(app);
            Checkout(app);
            WaitFor(app, () => Assert.Contains("/gateways/pay/cs_test_", app.Find("#modal-payment a").GetAttribute("href")));
            Act(app, () => Assert.Equal(app.Find("#modal-payment a").GetAttribute("href"), site.Navigation.Uri));
            // The gateway page is served outside the bUnit render, so it is fetched with a real
            // HttpClient. Regexes then pull out the #state paragraph and the #return href. The
            // href is HTML-decoded because attribute text is entity-encoded. A missing match
            // yields an empty string.
            using var http = new HttpClient();
            var html = await http.GetStringAsync(site.Navigation.Uri);
            return (Regex.Match(html, "<p id=\"state\">(.*?)</p>").Groups[1].Value, WebUtility.HtmlDecode(Regex.Match(html, "id=\"return\" href=\"(.*?)\"").Groups[1].Value));
        }

        /// <summary>
        /// The browser loads the site again at the address, keeping its storage.
        /// </summary>
        private SiteTestContext Reload(SiteTestContext site)
        {
            // Same globals, but the first context's IStorageService is registered as a singleton.
            // Stored data such as the basket therefore survives into the reloaded site.
            var reloaded = new SiteTestContext(_fixture.Globals);
            reloaded.Context.Services.AddSingleton(site.Service<IStorageService>());
            return reloaded;
        }

        /// <summary>
        /// Polls until the summary heading shows the expected order number.
        /// </summary>
        private static void WaitForOrderNumber(IRenderedComponent<App> app, int orderID) =>
            WaitFor(app, () => Assert.Equal($"Order Number : {orderID}", app.Find("h3.h3-inner").TextContent));

        [Fact]
        public async Task The_review_asks_for_a_time_and_checkout_creates_the_order_whose_payment_page_leaves_it_unpaid()
        {
            await using var site = new SiteTestContext(_fixture.Globals);
            var app = await OpenReview(site, 1, SalesChannelType.ClickAndCollect);
            // Unit prices render without trailing zeros: 8.50 shows as "£ 8.5".
            Assert.Equal(new[] { "£ 8.95", "£ 8.5" }, app.FindAll(".maodd-price").Select(p => p.TextContent));
            // Sub total 2 × 8.95 + 8.50 = 26.40, with no service fee, so the total is also 26.40.
            Assert.Equal(new[] { "Sub Total £26.40", "Service Fee £0.00", "Total Price £26.40" }, Totals(app));
            Assert.Equal("Collection Time", app.Find(".review-order-section h1").TextContent);

            // With no time chosen, checkout only shows a warning and does not leave the page.
            Checkout(app);
            WaitFor(app, () => Assert.Equal("Please choose a collection time.", app.Find(".text-small-warning").TextContent));
            // The text entered in #field-2 later appears as the stored order's Notes.
            Act(app, () => app.Find("#field-2").Change("Extra napkins"));
            var (state, back) = await PayOnGatewayPage(site, app);

            Assert.Equal("This is the payment gateways' stand-in: it takes no payments, so this payment stays unpaid.", state);
            // The return link must be exactly the demo host's /orderReview/{id}. If the regex
            // fails, int.Parse throws on the empty string.
            var orderID = int.Parse(Regex.Match(back, @"^http://demo\.localhost/orderReview/(\d+)$").Groups[1].Value);
            lock (Store)
            {
                var order = Store.Orders.Single(o => o.OrderID == orderID);
                // The stored name carries a " ({orderID})" suffix that is removed before
                // comparing. The state is waiting because nothing was paid.
                Assert.Equal(("Jane Doe", 26.40m, "Extra napkins", (byte)OrderStatusEnum.waiting), (order.Name.Replace($" ({orderID})", ""), order.Total, order.Notes, order.OrderState));
                // Follows the order's PaymentSessionID to its checkout session, then to that
                // session's payment. Its Amount is in minor units: 26.40 → 2640.
                Assert.Equal(2640, Store.GatewayPayments.Single(p => Store.CheckoutSessions.Single(s => s.Id == order.PaymentSessionID).PaymentId == p.Id).Amount);
            }

            // The reloaded site reports the order as not placed and keeps the basket, so its items
            // are still there.
            await using var reloaded = Reload(site);
            var summary = reloaded.Open(new Uri(back).AbsolutePath);
            WaitForOrderNumber(summary, orderID);
            Assert.Equal("We have not received your payment, so this order has not been placed.", summary.Find("h1.h3-inner").TextContent);
            Assert.Equal("Payment Not Completed", summary.Find(".sub-header-heading").TextContent);
            Assert.True((await reloaded.Service<ILocalStorageService>().GetData<BagUIModel>(DataName.Bag)).HasItems);
        }

        [Fact]
        public async Task A_paid_session_shows_the_placed_order_with_its_number_and_empties_the_basket()
        {
            await using var site = new SiteTestContext(_fixture.Globals);
            var app = await OpenReview(site, 1, SalesChannelType.ClickAndCollect);
            var (_, back) = await PayOnGatewayPage(site, app);
            // The order ID is the last path segment of the return link.
            var orderID = int.Parse(back.Substring(back.LastIndexOf('/') + 1));

            // The checkout session ID is the last segment of the gateway page's URL. Marking it
            // paid before the reload makes the summary read a paid session.
            Store.MarkPaid(site.Navigation.Uri.Substring(site.Navigation.Uri.LastIndexOf('/') + 1));

            await using var reloaded = Reload(site);
            var summary = reloaded.Open(new Uri(back).AbsolutePath);
            WaitForOrderNumber(summary, orderID);
            Assert.Equal("Thank you, your order has been placed.", summary.Find("h1.h3-inner").TextContent);
            Assert.Equal("Order Placed", summary.Find(".sub-header-heading").TextContent);
            Assert.Equal(new[] { "2 x Classic Burger", "1 x Veggie Burger" }, summary.FindAll(".maod-name").Select(n => n.TextContent));
            Assert.Equal(new[] { "Sub Total £26.40", "Service Fee £0.00", "Total Price £26.40" }, Totals(summary));
            // Unlike the unpaid case, a paid session empties the stored basket.
            Assert.False((await reloaded.Service<ILocalStorageService>().GetData<BagUIModel>(DataName.Bag)).HasItems);
            lock (Store)
                Assert.Equal((byte)OrderStatusEnum.succeeded, Store.Orders.Single(o => o.OrderID == orderID).OrderState);
        }

        [Fact]
        public async Task A_store_promotion_and_a_ten_percent_tip_change_the_total_and_a_promotion_keeps_to_its_minimum_order()
        {
            await using var site = new SiteTestContext(_fixture.Globals);
            var app = await OpenReview(site, 1, SalesChannelType.ClickAndCollect);

            // 10% of the 26.40 sub total is 2.64, giving 29.04; the tip shows as no separate row
            // in Totals.
            Act(app, () => app.FindAll(".tip-selector-item-link").Single(t => t.TextContent == "10 %").Click());
            WaitFor(app, () => Assert.Equal(new[] { "Sub Total £26.40", "Service Fee £0.00", "Total Price £29.04" }, Totals(app)));

            // The sub total 26.40 meets the £25 minimum. 29.04 − 5 = 24.04, so the tip stays at
            // 2.64, worked out on the sub total before the discount.
            ApplyPromotion(app, "£5.00 off orders over £25.00");
            WaitFor(app, () => Assert.Equal(new[] { "Sub Total £26.40", "Store Promotion -£5.00", "Service Fee £0.00", "Total Price £24.04" }, Totals(app)));
            Assert.Equal("Promotion Applied - £5.00 off orders over £25.00", app.Find("p.color-firebrick").TextContent);

            // Jane's own voucher of £30.00 off orders over £30.00 is more than this order.
            lock (Store)
                Store.Vouchers.Add(new VouchersMgmt { VoucherID = 90, SystemID = 1, CustomerID = 1, VoucherActive = true, VoucherType = "FixedAmount", VoucherValue = 30, MinimumOrderValue = 30, ValidFrom = DateTime.Now.AddDays(-1), ValidTo = DateTime.Now.AddDays(1) });
            // The voucher is added while the page is open, so it appears only if the modal fetches
            // vouchers when it opens. 26.40 is below the 30 minimum, so it is refused and the
            // total stays 24.04.
            ApplyPromotion(app, "£30.00 off orders over £30.00");
            WaitFor(app, () => Assert.Equal("This promotion is for orders of £30.00 or more.", app.Find("#modal-generic-action .paragraph").TextContent.Trim()));
            Assert.Equal("Total Price £24.04", Totals(app).Last());
        }

        /// <summary>
        /// Opens "Your Promotions", ticks the promotion of that text and applies it.
        /// </summary>
        private static void ApplyPromotion(IRenderedComponent<App> app, string text)
        {
            // The link is matched by its text prefix, so any text after "Your Promotions" does not
            // matter.
            Act(app, () => app.FindAll("a").Single(a => a.TextContent.StartsWith("Your Promotions")).Click());
            WaitFor(app, () => Assert.Contains(text, app.Find("#modal-promotions").TextContent));
            // Labels are compared after trimming, and the click goes to the checkbox input inside
            // the matching label.
            Act(app, () => app.FindAll("#modal-promotions label").Single(l => l.TextContent.Trim() == text).QuerySelector("input").Click());
            Act(app, () => app.Find("#modal-promotions input[value='Apply Promotion']").Click());
            // The modal closing marks the end of applying the promotion.
            WaitFor(app, () => Assert.Empty(app.FindAll("#modal-promotions")));
        }

        [Fact]
        public async Task A_delivery_address_adds_the_delivery_charge_of_its_distance_from_the_branch()
        {
            await using var site = new SiteTestContext(_fixture.Globals);
            // Channel 2 with home delivery changes the section heading and adds an address select.
            var app = await OpenReview(site, 2, SalesChannelType.HOME_DELIVERY);
            Assert.Equal("Delivery Time", app.Find(".review-order-section h1").TextContent);
            // The second select lists the customer's saved addresses after an initial "Select
            // Address" entry.
            Assert.Equal(new[] { "Select Address", "Home", "Work" }, app.FindAll(".review-order-section select")[1].QuerySelectorAll("option").Select(o => o.TextContent));

            Act(app, () => app.FindAll(".review-order-section select")[1].Change("4"));

            // 26.40 + 2.50 delivery = 28.90.
            WaitFor(app, () => Assert.Equal(new[] { "Sub Total £26.40", "Service Fee £0.00", "Delivery Charge £2.50", "Total Price £28.90" }, Totals(app)));
        }

        [Fact]
        public async Task My_orders_lists_the_placed_orders_and_one_opens_with_its_lines_and_totals_and_goes_back()
        {
            await using var site = new SiteTestContext(_fixture.Globals);
            await SignIn(site);
            var app = site.Open("/account/myOrders");
            // Waits until order 1002 has rendered before reading the list.
            WaitFor(app, () => Assert.Contains("Order 1002", app.FindAll(".mao-item-heading").Select(h => h.TextContent)));
            // Filters to these two orders because other tests in the class may have added more to
            // the shared store. They are listed newest first.
            var orders = app.FindAll(".mao-item").Where(o => o.QuerySelector(".mao-item-heading").TextContent is "Order 1001" or "Order 1002").ToList();
            Assert.Equal(new[] { "Order 1002", "Order 1001" }, orders.Select(o => o.QuerySelector(".mao-item-heading").TextContent));
            Assert.Equal("2 x Classic Burger, 1 x Fries, 2 x Cola", orders[1].QuerySelector(".mao-item-lines").TextContent);
            // 2 × 8.95 + 2.95 + 2 × 1.99 = 24.83.
            Assert.Equal("£24.83", orders[1].QuerySelector(".mao-item-total").TextContent);

            // A modal that closed itself earlier does not keep "Back to Orders" from going back.
            await app.InvokeAsync(() => site.Service<INavService>().NavigateTo<VoucherListPopupViewModel, bool>(false, true));
            // Waits for the modal, closes it with its own close button, then waits until no
            // Blazored modal remains.
            WaitFor(app, () => app.Find("#modal-promotions"));
            Act(app, () => app.Find("#modal-promotions .modal-close").Click());
            WaitFor(app, () => Assert.Empty(app.FindAll(".blazored-modal")));

            // The details URL carries no order ID, so the order the page shows is chosen by this
            // click.
            Act(app, () => app.FindAll(".mao-item").Single(o => o.QuerySelector(".mao-item-heading").TextContent == "Order 1001").QuerySelector("button").Click());
            WaitFor(app, () => Assert.Equal("http://demo.localhost/account/myOrderDetails", site.Navigation.Uri));
            WaitFor(app, () => Assert.Equal(new[] { "2 x Classic Burger", "1 x Fries", "2 x Cola" }, app.FindAll(".maod-name").Select(n => n.TextContent)));
            // Unit prices come first, then sub total, fee and total, in the same "£ 24.83" format
            // as the unit prices.
            Assert.Equal(new[] { "£ 8.95", "£ 2.95", "£ 1.99", "£ 24.83", "£ 0", "£ 24.83" }, app.FindAll(".maodd-price").Select(p => p.TextContent));

            // bUnit's JS interop is told to answer GoBack.historyGo(-1). The test then checks that
            // exactly one such call was made.
            site.Context.JSInterop.Setup<bool>("GoBack.historyGo", -1).SetResult(true);
            Act(app, () => app.FindAll("button").Single(b => b.TextContent.Trim() == "Back to Orders").Click());
            WaitFor(app, () => Assert.Single(site.Context.JSInterop.Invocations["GoBack.historyGo"]));
        }

        [Fact]
        public async Task My_promotions_lists_the_customers_active_vouchers()
        {
            await using var site = new SiteTestContext(_fixture.Globals);
            await SignIn(site);
            var app = site.Open("/account/promotions");
            // Waits for at least one promotion item before reading the list.
            WaitFor(app, () => Assert.NotEmpty(app.FindAll(".mapl-item")));

            var promotions = app.FindAll(".mapl-item-text").Select(p => p.TextContent).ToList();
            Assert.Contains("10% off your order", promotions);
            Assert.Contains("£5.00 off orders over £25.00", promotions);
            // The customer's vouchers include these two, and the page must leave them out of the
            // list.
            Assert.DoesNotContain("15% off your order", promotions);
            Assert.DoesNotContain("20% off your order", promotions);
            // The heading's count must equal the number of listed items, whatever that number is.
            Assert.Equal($"You have {promotions.Count} active promotions", app.Find(".my-account-content-wrapper .paragraph-big").TextContent);
        }
    }
}
