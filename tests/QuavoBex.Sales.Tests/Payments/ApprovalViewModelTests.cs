/*
 * Runs the PayPal, Stripe card-check and hosted-checkout approval view models with the ordering
 * site's services. Each test creates a payment at a gateway on the stub, initialises a view model
 * with it, then feeds navigation-complete events the way a web view reports them, using the
 * address that the gateway page's return link leads to. Hooks on the bag service count posts,
 * completed orders or successful checkouts, so a test can check that each fires only on the right
 * address and only once. The constructor points the gateway SDKs at the stub before any call.
 */
using Bunit;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.Models.OrderModels;
using QuavoBex.Sales.Core.Services;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Tests.Site;
using QuavoBex.Sales.Tests.Stub;
using Xunit;

namespace QuavoBex.Sales.Tests.Payments
{
    /// <summary>
    /// The payment approval view models with the ordering site's services, following the links of
    /// the gateway stand-ins' pages as a web view reports them (job C11).
    /// </summary>
    [Collection("Payments")]
    public class ApprovalViewModelTests
    {
        private readonly StubFixture _fixture;

        public ApprovalViewModelTests(StubFixture fixture)
        {
            _fixture = fixture;
            // The gateway base addresses are process-wide settings, so each test instance sets
            // them again before it talks to a gateway.
            Gateways.PointAt(fixture.Stub);
        }

        /// <summary>
        /// Joins a path onto the orders API base address and gives the absolute address the view
        /// models are expected to recognise.
        /// </summary>
        private string OrdersApi(string path) => new Uri(_fixture.Globals.OrdersApiBaseUrl, path).AbsoluteUri;

        [Fact]
        public async Task PayPal_approval_posts_the_bag_when_the_page_returns_to_the_shop()
        {
            await using var site = new SiteTestContext(_fixture.Globals);
            // The PayPal order is a keyed result whose "approve" entry is the page the customer
            // would be shown.
            var order = await ((PaypalPaymentService)new PaymentClient(PaymentGatewayType.PayPal).PaymentService).ApprovePayment(Gateways.SecretKey, PayPalGatewayTests.ClientId, 9.99m, "gbp");
            var posted = 0;
            site.Service<IBagService>().OnPostBag = () => posted++;
            var approval = site.ViewModel<PaypalApprovalPageViewModel>();
            await approval.Init(order["approve"]);

            // Reaching the approval page itself must not post the bag.
            approval.CmdOnNavigationComplete.Execute(approval.ApprovalUrl);
            Assert.Equal(0, posted);
            // Only the address behind the page's return link counts as the page returning to the
            // shop.
            approval.CmdOnNavigationComplete.Execute(await Gateways.ReturnLink(approval.ApprovalUrl));

            Assert.Equal(1, posted);
        }

        [Fact]
        public async Task Stripe_card_check_completes_the_order_payment_once_on_the_success_address()
        {
            await using var site = new SiteTestContext(_fixture.Globals);
            var stripe = new PaymentClient(PaymentGatewayType.Stripe).PaymentService;
            var card = await stripe.CreatePaymentMethod(Gateways.PublishableKey, "4242424242424242", 12, 30, "123");
            // The order carries only the authorisation response; its return address is the success
            // address that the view model is expected to watch for.
            var order = new Order { AuthorizePaymentResponse = await stripe.AuthorizePayment(Gateways.SecretKey, 1250, "gbp", null, card.PaymentMethodID, returnUrl: OrdersApi("/api/System/1/Orders/SuccessPayment")) };
            var completed = new List<Order>();
            site.Service<IBagService>().CompleteOrderPayment = completed.Add;
            var approval = site.ViewModel<StripeApprovalViewModel>();
            await approval.Init(order);

            // The return link is read before any event is fed, so both deliveries below use the
            // same address.
            var back = await Gateways.ReturnLink(approval.ApprovalUrl);
            approval.CmdOnNavigationComplete.Execute(approval.ApprovalUrl);
            approval.CmdOnNavigationComplete.Execute(back);
            // The success address arrives twice; the single completion asserted below shows that a
            // repeat does nothing.
            approval.CmdOnNavigationComplete.Execute(back);

            Assert.Same(order, Assert.Single(completed));
            // An order with no authorisation response makes Init throw.
            await Assert.ThrowsAsync<Exception>(() => site.ViewModel<StripeApprovalViewModel>().Init(new Order()));
        }

        [Fact]
        public async Task Hosted_checkout_reports_an_unpaid_payment_and_completes_a_paid_one()
        {
            await using var site = new SiteTestContext(_fixture.Globals);
            // The app is rendered so that the view model's message modal has somewhere to appear;
            // events are then raised on the renderer's thread.
            var app = site.Open("/");
            var stripe = new PaymentClient(PaymentGatewayType.Stripe).PaymentService;
            var success = OrdersApi("/api/System/1/Orders/3sposSuccessOrderPayment");
            var failure = OrdersApi("/api/System/1/Orders/3sposFaliureOrderPayment");
            var checkedOut = 0;
            site.Service<IBagService>().SuccessCheckout = () => checkedOut++;

            var unpaid = site.ViewModel<PrebuildCheckoutPageViewModel>();
            await unpaid.Init(await stripe.CreateCheckoutUrl(Gateways.SecretKey, 1999, "gbp", success, failure, "john@example.com"));
            // While the session is unpaid, the page's return link leads to the failure address.
            var back = await Gateways.ReturnLink(unpaid.ApprovalUrl);
            await app.InvokeAsync(() => unpaid.CmdOnNavigationComplete.Execute(back));
            // The unpaid return is reported with a modal, polled for up to ten seconds, and no
            // checkout is counted.
            app.WaitForAssertion(() => Assert.Contains("Payment is not completed!", app.Find("#modal-generic-action").TextContent), TimeSpan.FromSeconds(10));
            Assert.Equal(0, checkedOut);

            var paid = site.ViewModel<PrebuildCheckoutPageViewModel>();
            await paid.Init(await stripe.CreateCheckoutUrl(Gateways.SecretKey, 2500, "gbp", success, failure, "john@example.com"));
            // The session id is the last segment of the page address; marking it paid turns the
            // page's return link to the success address.
            _fixture.Stub.Store.MarkPaid(new Uri(paid.ApprovalUrl).Segments.Last());
            back = await Gateways.ReturnLink(paid.ApprovalUrl);
            await app.InvokeAsync(() => paid.CmdOnNavigationComplete.Execute(back));

            Assert.Equal(success, back);
            Assert.Equal(1, checkedOut);
        }
    }
}
