/*
 * Builds the payment service for one gateway type at construction and keeps it in a read-only
 * property, so each client stays bound to that one service.
 */
using System;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;

namespace QuavoBex.Sales.Core.Services
{
    /// <summary>
    /// Picks the payment service of a gateway account's type.
    /// </summary>
    public class PaymentClient
    {
        public PaymentClient(PaymentGatewayType paymentGatewayType)
        {
            // A type with no case here throws, so no client can exist without a service.
            PaymentService = paymentGatewayType switch
            {
                PaymentGatewayType.Stripe => new StripePaymentService(),
                PaymentGatewayType.PayPal => new PaypalPaymentService(),
                PaymentGatewayType.Checkout => new CheckoutPaymentService(),
                _ => throw new ArgumentOutOfRangeException(nameof(paymentGatewayType))
            };
        }

        public IPaymentService PaymentService { get; }
    }
}
