/*
 * Every call except CreatePaymentMethod takes the gateway's secret key first, so the account is
 * chosen per call. A held payment is created with AuthorizePayment and then finished by
 * CapturePayment or dropped by CancelPaymentAuthorization, and PaymentRequiresCapture and
 * IsPaymentCanceled report its state in between.
 */
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Models;

namespace QuavoBex.Sales.Core.ServiceInterfaces
{
    /// <summary>
    /// One payment gateway: saved cards and customers, held payments (authorise, capture, cancel)
    /// and hosted checkout. Amounts are in the currency's smallest unit.
    /// </summary>
    public interface IPaymentService
    {
        Task<string> AddCutomerPaymentMethod(string secretKey, string customerID, string paymentMethodID);
        Task<string> CapturePayment(string secretKey, string paymentID, string publicKey = null);
        Task CancelPaymentAuthorization(string secretKey, string paymentToken);
        /// <summary>
        /// For example, 12.50 in a two-decimal currency is passed as 1250; publicKey and returnUrl
        /// may be left out.
        /// </summary>
        Task<AuthorizePaymentResponse> AuthorizePayment(string secretKey, long amount, string currencyCode, string customerID, string paymentMethodID, string publicKey = null, string returnUrl = null);
        Task<CustomerPaymentMethod> CreateCustomer(string secretKey, string paymentMethodID, Customer customer);
        /// <summary>
        /// The only call that uses the public key, and it takes the raw card number, expiry and
        /// CVC.
        /// </summary>
        Task<CustomerPaymentMethod> CreatePaymentMethod(string publicKey, string cardNumber, int expMonth, int expYear, string cvc);
        Task DeleteCustomerPaymentMethod(string secretKey, string paymentMethodId);
        Task<bool> IsPaymentCanceled(string secretKey, string paymentToken);
        /// <summary>
        /// paymentDestinationID and appFee default to "" and 0, so a plain checkout can omit both.
        /// </summary>
        Task<CheckoutUrlDto> CreateCheckoutUrl(string secretKey, long total, string currencyCode, string successUrl, string failedUrl, string customerEmail, string paymentDestinationID = "", long appFee = 0);
        Task<bool> IsPaymentSuccessOrInProcessing(string secretKey, string paymentToken);
        Task ExpireCheckoutPaymentSession(string secretKey, string paymentToken);
        Task<bool> PaymentRequiresCapture(string secretKey, string paymentToken);
        Task<RetriveSessionData> PaymentSessionData(string secretKey, string paymentToken);
    }
}
