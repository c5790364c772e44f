/*
 * Runs the Checkout.com payment service against the stub's gateway: card tokens, customers and
 * added sources, then authorisations, capture, void and hosted payment pages. The stub store's
 * MarkPaid plays the customer completing the payment, and the asserts around it show what the
 * service reads before and after. Each test creates its own payments and shares the one stub
 * through the collection fixture.
 */
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services;
using QuavoBex.Sales.Tests.Stub;
using Xunit;

namespace QuavoBex.Sales.Tests.Payments
{
    /// <summary>
    /// CheckoutPaymentService through the Checkout.com SDK stand-in against the stub's Checkout.com
    /// stand-in (job C19).
    /// </summary>
    [Collection("Payments")]
    public class CheckoutGatewayTests
    {
        private readonly StubFixture _fixture;
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own service object.
        /// </summary>
        private readonly IPaymentService _checkout = new PaymentClient(PaymentGatewayType.Checkout).PaymentService;

        public CheckoutGatewayTests(StubFixture fixture)
        {
            _fixture = fixture;
            Gateways.PointAt(fixture.Stub);
        }

        [Fact]
        public async Task A_verified_card_is_stored_for_a_customer_and_an_authorised_amount_stays_pending_until_paid()
        {
            var token = await _checkout.CreatePaymentMethod(Gateways.PublishableKey, "4242424242424242", 11, 29, "100");
            var customer = await _checkout.CreateCustomer(Gateways.SecretKey, token.PaymentMethodID, new Customer { EmailAddress = "jane@example.com" });
            var another = await _checkout.CreatePaymentMethod(Gateways.PublishableKey, "378282246310005", 11, 29, "1000");
            var source = await _checkout.AddCutomerPaymentMethod(Gateways.SecretKey, customer.PaymentGatewayCustomer.PaymentGatewayCustomerID, another.PaymentMethodID);

            // The two-digit expiry year 29 is read back as 2029.
            Assert.Equal(("visa", "4242", 2029L), (token.CardBrand, token.CardLast4, token.CardExpYear));
            Assert.StartsWith("src_", customer.PaymentMethodID);
            // The store is locked while it is read, since the stub server changes it on its own
            // request threads.
            lock (_fixture.Stub.Store)
                Assert.Equal("jane@example.com", _fixture.Stub.Store.GatewayCustomers.Single(c => c.Id == customer.PaymentGatewayCustomer.PaymentGatewayCustomerID).Email);
            Assert.StartsWith("src_", source);
            // A second customer made from the same token with no email address is refused with an
            // HttpRequestException.
            await Assert.ThrowsAsync<HttpRequestException>(() => _checkout.CreateCustomer(Gateways.SecretKey, token.PaymentMethodID, new Customer()));

            var authorized = await _checkout.AuthorizePayment(Gateways.SecretKey, 1250, "gbp", null, source);
            // Before the payment is marked paid, the authorisation reads Pending and capture is
            // refused.
            Assert.Equal("Pending", (await _checkout.PaymentSessionData(Gateways.SecretKey, authorized.Id)).Status);
            await Assert.ThrowsAsync<HttpRequestException>(() => _checkout.CapturePayment(Gateways.SecretKey, authorized.Id));

            _fixture.Stub.Store.MarkPaid(authorized.Id);

            // Once it is marked paid, the payment needs capture and has an authorisation date;
            // capturing returns an id with the act_ prefix and the payment then reads as success
            // or processing.
            Assert.True(await _checkout.PaymentRequiresCapture(Gateways.SecretKey, authorized.Id));
            Assert.NotNull((await _checkout.PaymentSessionData(Gateways.SecretKey, authorized.Id)).AuthorizationDate);
            Assert.StartsWith("act_", await _checkout.CapturePayment(Gateways.SecretKey, authorized.Id));
            Assert.True(await _checkout.IsPaymentSuccessOrInProcessing(Gateways.SecretKey, authorized.Id));
        }

        [Fact]
        public async Task A_pending_authorisation_is_voided()
        {
            var token = await _checkout.CreatePaymentMethod(Gateways.PublishableKey, "4242424242424242", 11, 29, "100");
            var customer = await _checkout.CreateCustomer(Gateways.SecretKey, token.PaymentMethodID, new Customer());
            var authorized = await _checkout.AuthorizePayment(Gateways.SecretKey, 500, "gbp", null, customer.PaymentMethodID);

            await _checkout.CancelPaymentAuthorization(Gateways.SecretKey, authorized.Id);

            Assert.True(await _checkout.IsPaymentCanceled(Gateways.SecretKey, authorized.Id));
            // A payment that is already voided cannot be voided again.
            await Assert.ThrowsAsync<HttpRequestException>(() => _checkout.CancelPaymentAuthorization(Gateways.SecretKey, authorized.Id));
        }

        [Fact]
        public async Task A_hosted_payment_page_returns_to_cancel_while_unpaid_and_to_success_once_paid_and_can_expire()
        {
            // Two pages with the same return addresses; the first is left unpaid and the second is
            // marked paid below.
            var unpaid = await _checkout.CreateCheckoutUrl(Gateways.SecretKey, 1999, "gbp", "https://shop.example/success", "https://shop.example/cancel", "jane@example.com");
            var paid = await _checkout.CreateCheckoutUrl(Gateways.SecretKey, 2500, "gbp", "https://shop.example/success", "https://shop.example/cancel", "jane@example.com");

            // While unpaid, the page returns to the cancel address.
            Assert.Equal("https://shop.example/cancel", await Gateways.ReturnLink(unpaid.Url));
            Assert.False(await _checkout.IsPaymentCanceled(Gateways.SecretKey, unpaid.PaymentToken));
            // Expiring the page makes the payment read as cancelled, after which the stub refuses
            // to mark it paid.
            await _checkout.ExpireCheckoutPaymentSession(Gateways.SecretKey, unpaid.PaymentToken);
            Assert.True(await _checkout.IsPaymentCanceled(Gateways.SecretKey, unpaid.PaymentToken));
            Assert.Throws<InvalidOperationException>(() => _fixture.Stub.Store.MarkPaid(unpaid.PaymentToken));

            _fixture.Stub.Store.MarkPaid(paid.PaymentToken);
            Assert.Equal("https://shop.example/success", await Gateways.ReturnLink(paid.Url));
            // A paid hosted payment still needs capture, so it does not yet read as success or
            // processing.
            Assert.False(await _checkout.IsPaymentSuccessOrInProcessing(Gateways.SecretKey, paid.PaymentToken));
            Assert.True(await _checkout.PaymentRequiresCapture(Gateways.SecretKey, paid.PaymentToken));
        }
    }
}
