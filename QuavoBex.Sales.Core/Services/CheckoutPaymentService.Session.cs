/*
 * Drives one held payment on the Checkout gateway by its payment id. CreateCheckoutUrl opens a
 * hosted page that only authorizes the payment, the status checks read the payment back and
 * compare its status text, and voiding releases it. Every call builds its own API client from the
 * secret key passed in, so the class keeps no state between calls. The caller must hold both the
 * key and the token returned in CheckoutUrlDto.
 */
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Models;
using Checkout;
using Checkout.Payments;

namespace QuavoBex.Sales.Core.Services
{
    /// <summary>
    /// The held payment's release and state, and the hosted payment page. The payment token is
    /// the gateway's payment id.
    /// </summary>
    public partial class CheckoutPaymentService
    {
        public async Task CancelPaymentAuthorization(string secretKey, string paymentToken)
        {
            CheckoutApi api = CheckoutApi.Create(secretKey, true, null);

            // Voiding the authorization releases the held funds; ExpireCheckoutPaymentSession
            // reuses this call.
            await api.Payments.VoidAsync(paymentToken);
        }

        public async Task<bool> IsPaymentCanceled(string secretKey, string paymentToken)
        {
            GetPaymentResponse payment = await GetPayment(secretKey, paymentToken);
            // This is an exact, case-sensitive match on the status text, so any other status gives
            // false.
            return payment.Status == "Voided";
        }

        /// <summary>
        /// Opens a hosted payment page for the total that only holds the funds, like
        /// AuthorizePayment. The destination account and fee are not used by this gateway.
        /// </summary>
        public async Task<CheckoutUrlDto> CreateCheckoutUrl(string secretKey, long total, string currencyCode, string successUrl, string failedUrl, string customerEmail, string paymentDestinationID = "", long appFee = 0)
        {
            CheckoutApi api = CheckoutApi.Create(secretKey, true, null);

            // Upper-casing turns a code such as "gbp" into "GBP". Capture false leaves the payment
            // at the authorized stage, which PaymentRequiresCapture checks for.
            HostedPaymentRequest request = new HostedPaymentRequest(total, currencyCode.ToUpper())
            {
                Capture = false,
                SuccessUrl = successUrl,
                CancelUrl = failedUrl,
                Customer = new CustomerRequest()
                {
                    Email = customerEmail
                }
            };
            HostedPaymentResponse response = await api.HostedPayments.CreateAsync(request);

            // PaymentToken keeps the gateway's payment id, the token that every other method here
            // takes.
            return new CheckoutUrlDto()
            {
                Url = response.RedirectUrl,
                PaymentToken = response.PaymentId,
                PaymentGatewayType = PaymentGatewayType.Checkout,
            };
        }

        public async Task<bool> IsPaymentSuccessOrInProcessing(string secretKey, string paymentToken)
        {
            GetPaymentResponse payment = await GetPayment(secretKey, paymentToken);
            // Only a captured payment counts; a payment that is authorized but not yet captured
            // returns false.
            return payment.Status == "Captured";
        }

        /// <summary>
        /// Voids the page's payment, so the page can no longer take it.
        /// </summary>
        public async Task ExpireCheckoutPaymentSession(string secretKey, string paymentToken)
        {
            await CancelPaymentAuthorization(secretKey, paymentToken);
        }

        public async Task<bool> PaymentRequiresCapture(string secretKey, string paymentToken)
        {
            GetPaymentResponse payment = await GetPayment(secretKey, paymentToken);
            return payment.Status == "Authorized";
        }

        public async Task<RetriveSessionData> PaymentSessionData(string secretKey, string paymentToken)
        {
            GetPaymentResponse payment = await GetPayment(secretKey, paymentToken);
            // The raw status text and the authorization time are passed through as they are,
            // without mapping.
            return new RetriveSessionData()
            {
                Status = payment.Status,
                AuthorizationDate = payment.AuthorizedOn
            };
        }

        /// <summary>
        /// This is the shared read behind the status checks. Each call fetches the payment afresh
        /// from the gateway.
        /// </summary>
        private static Task<GetPaymentResponse> GetPayment(string secretKey, string paymentToken)
        {
            CheckoutApi api = CheckoutApi.Create(secretKey, true, null);

            return api.Payments.GetAsync(paymentToken);
        }
    }
}
