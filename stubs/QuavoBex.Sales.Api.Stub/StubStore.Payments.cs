// Stand-in for the payment gateways (Stripe, Checkout.com, PayPal) and the backend's saved cards: their tables in the in-memory store. Billing stand-in: payments stay unpaid; only a test's own call to MarkPaid pays one.
using System.Security.Cryptography;
using QuavoBex.Sales.Core.Models;

namespace QuavoBex.Sales.Api.Stub
{
    public partial class StubStore
    {
        public List<PaymentGatewayAccount> PaymentGatewayAccounts { get; set; } = new List<PaymentGatewayAccount>();

        /// <summary>
        /// Customers' saved cards, as the backend keeps them.
        /// </summary>
        public List<CustomerPaymentMethod> CustomerPaymentMethods { get; set; } = new List<CustomerPaymentMethod>();

        /// <summary>
        /// The cards the gateway stand-ins hold: Stripe payment methods, Checkout.com tokens and
        /// stored sources.
        /// </summary>
        public List<GatewayCard> GatewayCards { get; set; } = new List<GatewayCard>();
        public List<GatewayCustomer> GatewayCustomers { get; set; } = new List<GatewayCustomer>();

        /// <summary>
        /// Payments at the gateway stand-ins: Stripe payment intents, Checkout.com payments,
        /// PayPal orders and authorizations.
        /// </summary>
        public List<GatewayPayment> GatewayPayments { get; set; } = new List<GatewayPayment>();

        /// <summary>
        /// The gateways' pages a customer is sent to (hosted checkout, card check, PayPal
        /// approval), served at gateways/pay/{id}.
        /// </summary>
        public List<CheckoutSession> CheckoutSessions { get; set; } = new List<CheckoutSession>();

        /// <summary>
        /// A random id with the gateway's prefix, e.g. "pi_" followed by 24 hex digits.
        /// </summary>
        public static string NewGatewayId(string prefix)
        {
            return prefix + Convert.ToHexString(RandomNumberGenerator.GetBytes(12)).ToLowerInvariant();
        }

        /// <summary>
        /// Checks card details as a gateway does: a number of 12 to 19 digits (spaces and dashes
        /// aside) that passes the Luhn check, a month from 1 to 12 and an expiry not past (a
        /// two-digit year is 20xx), a CVC of 3 or 4 digits. Gives the card, not stored yet, or
        /// null and a Stripe error code.
        /// </summary>
        public static GatewayCard ReadCard(string number, long month, long year, string cvc, out string error)
        {
            var digits = (number ?? "").Replace(" ", "").Replace("-", "");
            year = year < 100 ? year + 2000 : year;
            error = digits.Length < 12 || digits.Length > 19 || !digits.All(char.IsDigit) || !PassesLuhn(digits) ? "incorrect_number"
                : month < 1 || month > 12 ? "invalid_expiry_month"
                : new DateTime((int)Math.Min(year, 9999), (int)month, 1).AddMonths(1) <= DateTime.UtcNow ? "invalid_expiry_year"
                : cvc == null || cvc.Length < 3 || cvc.Length > 4 || !cvc.All(char.IsDigit) ? "invalid_cvc"
                : null;
            if (error != null)
                return null;
            var brand = digits.StartsWith("4") ? "visa"
                : digits.StartsWith("34") || digits.StartsWith("37") ? "amex"
                : int.Parse(digits.Substring(0, 2)) is >= 51 and <= 55 || int.Parse(digits.Substring(0, 4)) is >= 2221 and <= 2720 ? "mastercard"
                : "unknown";
            return new GatewayCard { Brand = brand, Last4 = digits.Substring(digits.Length - 4), ExpMonth = month, ExpYear = year };
        }

        private static bool PassesLuhn(string digits)
        {
            var sum = 0;
            for (var i = 0; i < digits.Length; i++)
            {
                var digit = digits[digits.Length - 1 - i] - '0';
                sum += i % 2 == 0 ? digit : digit * 2 > 9 ? digit * 2 - 9 : digit * 2;
            }
            return sum % 10 == 0;
        }

        /// <summary>
        /// Opens a gateway page for a payment, which sends the customer back to successUrl once
        /// the payment is paid, else to cancelUrl. The caller holds the lock.
        /// </summary>
        public CheckoutSession OpenCheckoutSession(string prefix, string paymentId, string successUrl, string cancelUrl, string customerEmail = null)
        {
            var session = new CheckoutSession { Id = NewGatewayId(prefix), PaymentId = paymentId, SuccessUrl = successUrl, CancelUrl = cancelUrl, CustomerEmail = customerEmail };
            CheckoutSessions.Add(session);
            return session;
        }

        /// <summary>
        /// True when the payment of a session, or the payment of an id, is paid (held or taken).
        /// The caller holds the lock.
        /// </summary>
        public bool IsPaid(string id)
        {
            var paymentId = CheckoutSessions.FirstOrDefault(s => s.Id == id)?.PaymentId ?? id;
            return GatewayPayments.Any(p => p.Id == paymentId && (p.State == GatewayPaymentState.Authorized || p.State == GatewayPaymentState.Captured));
        }

        /// <summary>
        /// For tests only, and no endpoint calls it: does what the customer does on the gateway's
        /// page, paying the payment of a session, a Stripe payment intent or Checkout.com payment
        /// (held when it is captured later, else taken), or approving a PayPal order. Only an
        /// unpaid payment whose page has not expired can be paid.
        /// </summary>
        public void MarkPaid(string id)
        {
            lock (this)
            {
                var session = CheckoutSessions.FirstOrDefault(s => s.Id == id);
                var payment = GatewayPayments.Single(p => p.Id == (session?.PaymentId ?? id));
                if (payment.State != GatewayPaymentState.Unpaid || CheckoutSessions.Any(s => s.PaymentId == payment.Id && s.Expired))
                    throw new InvalidOperationException($"Payment {payment.Id} is not open for payment.");
                payment.State = payment.ManualCapture ? GatewayPaymentState.Authorized : GatewayPaymentState.Captured;
                payment.AuthorizedUtc = DateTime.UtcNow;
                payment.ChargeId = NewGatewayId("ch_");
            }
        }
    }

    /// <summary>
    /// A card at a gateway; Brand is "visa", "mastercard", "amex" or "unknown".
    /// </summary>
    public class GatewayCard
    {
        public string Id { get; set; }
        public string Brand { get; set; }
        public string Last4 { get; set; }
        public long ExpMonth { get; set; }
        public long ExpYear { get; set; }
        public string CustomerId { get; set; }
    }

    public class GatewayCustomer
    {
        public string Id { get; set; }
        public string Email { get; set; }
        public string Name { get; set; }
    }

    public enum GatewayPaymentState
    {
        Unpaid,
        Authorized,
        Captured,
        Canceled
    }

    /// <summary>
    /// A payment at a gateway, in the currency's smallest unit. Each gateway's stand-in names its
    /// state in that gateway's words.
    /// </summary>
    public class GatewayPayment
    {
        public string Id { get; set; }

        /// <summary>
        /// "stripe", "checkout", "paypal" (an order) or "paypal-authorization".
        /// </summary>
        public string Gateway { get; set; }

        public long Amount { get; set; }
        public string Currency { get; set; }
        public string CustomerId { get; set; }
        public string PaymentMethodId { get; set; }
        public bool ManualCapture { get; set; }

        /// <summary>
        /// For Stripe: the customer was asked to confirm, so the intent awaits their action.
        /// </summary>
        public bool Confirmed { get; set; }
        public GatewayPaymentState State { get; set; }
        public DateTime Created { get; set; } = DateTime.UtcNow;
        public DateTime? AuthorizedUtc { get; set; }
        public string ChargeId { get; set; }

        /// <summary>
        /// The caller's reference, or for a PayPal authorization its order's id.
        /// </summary>
        public string Reference { get; set; }
        public string CaptureId { get; set; }
    }

    /// <summary>
    /// A gateway page for one payment; the page offers no way to pay.
    /// </summary>
    public class CheckoutSession
    {
        public string Id { get; set; }
        public string PaymentId { get; set; }
        public string SuccessUrl { get; set; }
        public string CancelUrl { get; set; }
        public string CustomerEmail { get; set; }
        public bool Expired { get; set; }
    }
}
