/*
 * Runs the PayPal payment service against the stub's PayPal gateway. An order can be authorised
 * only after the stub marks it approved, and it is then captured once. A second test checks how
 * the amount is written under a culture that uses a decimal comma.
 */
using System.Globalization;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.Services;
using QuavoBex.Sales.Tests.Stub;
using Xunit;

namespace QuavoBex.Sales.Tests.Payments
{
    /// <summary>
    /// PaypalPaymentService through the PayPal SDK stand-in against the stub's PayPal stand-in
    /// (job C19).
    /// </summary>
    [Collection("Payments")]
    public class PayPalGatewayTests
    {
        /// <summary>
        /// Shared with the approval view model tests, which create PayPal orders with the same
        /// client id.
        /// </summary>
        public const string ClientId = "demo-client";

        private readonly StubFixture _fixture;
        private readonly PaypalPaymentService _paypal = (PaypalPaymentService)new PaymentClient(PaymentGatewayType.PayPal).PaymentService;

        public PayPalGatewayTests(StubFixture fixture)
        {
            _fixture = fixture;
            Gateways.PointAt(fixture.Stub);
        }

        [Fact]
        public async Task An_order_is_authorised_only_once_the_buyer_approved_it_and_then_captured()
        {
            // The order is a keyed result: "token" names the order and "approve" is the buyer's
            // page.
            var order = await _paypal.ApprovePayment(Gateways.SecretKey, ClientId, 12.50m, "gbp");

            // The approval page returns to a fixed address that carries the order token as a query
            // value.
            Assert.Equal($"https://www.example.com?token={order["token"]}", await Gateways.ReturnLink(order["approve"]));
            // Authorising before the buyer has approved the order is refused.
            await Assert.ThrowsAsync<HttpRequestException>(() => _paypal.AuthorizePayment(Gateways.SecretKey, 1250, "gbp", null, order["token"], ClientId));

            _fixture.Stub.Store.MarkPaid(order["token"]);

            var authorization = await _paypal.AuthorizePayment(Gateways.SecretKey, 1250, "gbp", null, order["token"], ClientId);
            var capture = await _paypal.CapturePayment(Gateways.SecretKey, authorization.Id, ClientId);
            // The capture id is different from the authorisation id, and a second capture of the
            // same authorisation is refused.
            Assert.NotEqual(authorization.Id, capture);
            await Assert.ThrowsAsync<HttpRequestException>(() => _paypal.CapturePayment(Gateways.SecretKey, authorization.Id, ClientId));
            // An empty client id fails at order creation.
            await Assert.ThrowsAsync<HttpRequestException>(() => _paypal.ApprovePayment(Gateways.SecretKey, "", 12.50m, "gbp"));
        }

        [Fact]
        public async Task An_amount_is_sent_with_a_decimal_point_under_a_culture_that_writes_a_comma()
        {
            // Set for this test's own flow only: an async method's culture does not flow back.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");

            // Under de-DE, 12.50 would be written as 12,50 if formatted with the current culture.
            var order = await _paypal.ApprovePayment(Gateways.SecretKey, ClientId, 12.50m, "gbp");

            // The stub has to have recorded 1250 for this order; an amount written with a comma
            // would not produce that record.
            lock (_fixture.Stub.Store)
                Assert.Equal(1250, _fixture.Stub.Store.GatewayPayments.Single(p => p.Id == order["token"]).Amount);
        }
    }
}
