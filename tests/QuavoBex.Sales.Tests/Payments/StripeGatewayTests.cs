/*
 * Runs the Stripe payment service through Stripe.net against the stub's Stripe gateway. It covers
 * card payment methods and customers, declines, authorisations that wait on a card check until the
 * stub marks them paid, capture, cancellation, and hosted checkout sessions whose return link
 * follows the payment state. Checkout sessions are expired and marked paid by the session id taken
 * from the page address, while status queries use the payment token.
 */
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services;
using QuavoBex.Sales.Tests.Stub;
using Stripe;
using Xunit;
using Customer = QuavoBex.Sales.Core.Models.Customer;

namespace QuavoBex.Sales.Tests.Payments
{
    /// <summary>
    /// StripePaymentService through Stripe.net against the stub's Stripe stand-in (job C19).
    /// </summary>
    [Collection("Payments")]
    public class StripeGatewayTests
    {
        private readonly StubFixture _fixture;
        /// <summary>
        /// A new instance, and so a new service, is built for each test.
        /// </summary>
        private readonly IPaymentService _stripe = new PaymentClient(PaymentGatewayType.Stripe).PaymentService;

        public StripeGatewayTests(StubFixture fixture)
        {
            _fixture = fixture;
            Gateways.PointAt(fixture.Stub);
        }

        [Fact]
        public async Task A_card_becomes_a_payment_method_of_a_new_customer_and_a_bad_one_is_declined()
        {
            // A number written with spaces is accepted.
            var card = await _stripe.CreatePaymentMethod(Gateways.PublishableKey, "4242 4242 4242 4242", 12, 30, "123");
            var customer = await _stripe.CreateCustomer(Gateways.SecretKey, card.PaymentMethodID, new Customer { EmailAddress = "jane@example.com", FirstName = "Jane", LastName = "Doe" });
            // A four-digit expiry year is taken as well as a two-digit one.
            var second = await _stripe.CreatePaymentMethod(Gateways.PublishableKey, "5555555555554444", 1, 2031, "321");
            await _stripe.AddCutomerPaymentMethod(Gateways.SecretKey, customer.PaymentGatewayCustomer.PaymentGatewayCustomerID, second.PaymentMethodID);
            await _stripe.DeleteCustomerPaymentMethod(Gateways.SecretKey, second.PaymentMethodID);

            // The two-digit year 30 is read back as 2030.
            Assert.Equal(("visa", "4242", 2030L), (card.CardBrand, card.CardLast4, card.CardExpYear));
            Assert.StartsWith("cus_", customer.PaymentGatewayCustomer.PaymentGatewayCustomerID);
            Assert.Equal("mastercard", second.CardBrand);
            // Deleting a payment method that is already deleted raises a StripeException.
            await Assert.ThrowsAsync<StripeException>(() => _stripe.DeleteCustomerPaymentMethod(Gateways.SecretKey, second.PaymentMethodID));
            var declined = await Assert.ThrowsAsync<StripeException>(() => _stripe.CreatePaymentMethod(Gateways.PublishableKey, "4242424242424241", 12, 30, "123"));
            // The decline comes back as a StripeException whose error code is incorrect_number.
            Assert.Equal("incorrect_number", declined.StripeError.Code);
        }

        [Fact]
        public async Task An_authorised_amount_stays_unpaid_until_the_card_check_is_passed_then_it_is_captured()
        {
            // With this card the authorisation comes back needing action, as the status below
            // shows.
            var card = await _stripe.CreatePaymentMethod(Gateways.PublishableKey, "4000002760003184", 6, 29, "123");
            var customer = await _stripe.CreateCustomer(Gateways.SecretKey, card.PaymentMethodID, new Customer { EmailAddress = "jane@example.com" });
            // The return address sits on the stub's own base address, so the card-check page can
            // lead back to it.
            var returnUrl = new Uri(_fixture.Stub.BaseUrl, "api/System/1/Orders/SuccessPayment").AbsoluteUri;

            var authorized = await _stripe.AuthorizePayment(Gateways.SecretKey, 1250, "gbp", customer.PaymentGatewayCustomer.PaymentGatewayCustomerID, card.PaymentMethodID, returnUrl: returnUrl);

            // Until the card check is passed, the payment reads requires_action, its next-step
            // page returns to the given address, and capture is refused.
            Assert.Equal("requires_action", (await _stripe.PaymentSessionData(Gateways.SecretKey, authorized.Id)).Status);
            Assert.Equal(returnUrl, await Gateways.ReturnLink(authorized.NextStepUrl));
            await Assert.ThrowsAsync<StripeException>(() => _stripe.CapturePayment(Gateways.SecretKey, authorized.Id));

            // Marking the payment paid stands for the customer passing the card check.
            _fixture.Stub.Store.MarkPaid(authorized.Id);

            var held = await _stripe.PaymentSessionData(Gateways.SecretKey, authorized.Id);
            Assert.Equal("requires_capture", held.Status);
            Assert.NotNull(held.AuthorizationDate);
            Assert.True(await _stripe.PaymentRequiresCapture(Gateways.SecretKey, authorized.Id));
            // Stripe's capture returns the payment's own id, unlike the PayPal and Checkout.com
            // captures, which return a new id.
            Assert.Equal(authorized.Id, await _stripe.CapturePayment(Gateways.SecretKey, authorized.Id));
            Assert.True(await _stripe.IsPaymentSuccessOrInProcessing(Gateways.SecretKey, authorized.Id));
        }

        [Fact]
        public async Task A_cancelled_authorisation_reads_cancelled()
        {
            var card = await _stripe.CreatePaymentMethod(Gateways.PublishableKey, "4242424242424242", 12, 30, "123");

            // No customer is passed; the card alone is authorised.
            var authorized = await _stripe.AuthorizePayment(Gateways.SecretKey, 800, "gbp", null, card.PaymentMethodID);
            Assert.False(await _stripe.IsPaymentCanceled(Gateways.SecretKey, authorized.Id));
            await _stripe.CancelPaymentAuthorization(Gateways.SecretKey, authorized.Id);

            Assert.True(await _stripe.IsPaymentCanceled(Gateways.SecretKey, authorized.Id));
            // A payment that is already cancelled cannot be cancelled again.
            await Assert.ThrowsAsync<StripeException>(() => _stripe.CancelPaymentAuthorization(Gateways.SecretKey, authorized.Id));
        }

        [Fact]
        public async Task A_hosted_checkout_returns_to_cancel_while_unpaid_and_to_success_once_paid_and_can_expire()
        {
            var unpaid = await _stripe.CreateCheckoutUrl(Gateways.SecretKey, 1999, "gbp", "https://shop.example/success", "https://shop.example/cancel", "jane@example.com");
            var paid = await _stripe.CreateCheckoutUrl(Gateways.SecretKey, 2500, "gbp", "https://shop.example/success", "https://shop.example/cancel", "jane@example.com");

            Assert.Equal(PaymentGatewayType.Stripe, unpaid.PaymentGatewayType);
            Assert.Equal("https://shop.example/cancel", await Gateways.ReturnLink(unpaid.Url));
            Assert.False(await _stripe.IsPaymentSuccessOrInProcessing(Gateways.SecretKey, unpaid.PaymentToken));
            // The unpaid session's payment reads requires_payment_method and does not count as
            // success or processing.
            Assert.Equal("requires_payment_method", (await _stripe.PaymentSessionData(Gateways.SecretKey, unpaid.PaymentToken)).Status);

            // Expiring takes the session id from the page address, not the payment token used by
            // the status queries.
            await _stripe.ExpireCheckoutPaymentSession(Gateways.SecretKey, SessionId(unpaid.Url));
            Assert.True(await _stripe.IsPaymentCanceled(Gateways.SecretKey, unpaid.PaymentToken));
            // An expired session cannot be expired again.
            await Assert.ThrowsAsync<StripeException>(() => _stripe.ExpireCheckoutPaymentSession(Gateways.SecretKey, SessionId(unpaid.Url)));

            _fixture.Stub.Store.MarkPaid(SessionId(paid.Url));
            Assert.Equal("https://shop.example/success", await Gateways.ReturnLink(paid.Url));
            // Once paid, the page returns to the success address and the payment waits for
            // capture.
            Assert.True(await _stripe.PaymentRequiresCapture(Gateways.SecretKey, paid.PaymentToken));
        }

        /// <summary>
        /// The checkout session's id, the last part of its page's address.
        /// </summary>
        private static string SessionId(string url) => new Uri(url).Segments.Last();
    }
}
