/*
 * Implements IPaymentService on the Checkout SDK, building a new CheckoutApi client from the key
 * passed to each call and mapping responses into the app's models. CreatePaymentMethod turns raw
 * card details into a token. CreateCustomer or AddCutomerPaymentMethod then verifies that token
 * with a zero-amount USD payment and returns the card source id. AuthorizePayment holds funds on
 * such a source without capturing, and CapturePayment captures a payment by its id.
 */
using System;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.ServiceInterfaces;
using Checkout;
using Checkout.Payments;
using Checkout.Tokens;
using Customer = QuavoBex.Sales.Core.Models.Customer;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Models;

namespace QuavoBex.Sales.Core.Services
{
    public partial class CheckoutPaymentService : IPaymentService
    {
        /// <summary>
        /// Verifies a tokenized card for an existing gateway customer by sending a zero-amount
        /// payment. It returns the card source id from the response, which is the kind of id
        /// AuthorizePayment takes as sourceID.
        /// </summary>
        public async Task<string> AddCutomerPaymentMethod(string secretKey, string customerID, string token)
        {
            TokenSource source = new TokenSource(token);
            CheckoutApi api = CheckoutApi.Create(secretKey, true, null);

            PaymentRequest<TokenSource> paymentRequest = new PaymentRequest<TokenSource>(source, "USD", 0)
            {
                Capture = true,
                ThreeDS = false,
                Customer = new CustomerRequest()
                {
                    Id = customerID
                }
            };
            PaymentResponse response = await api.Payments.RequestAsync(paymentRequest);
            // Any status other than the exact text "Card Verified" throws, and the message carries
            // the status, response summary and response code.
            if (response.Payment.Status != "Card Verified")
            {
                throw new Exception("Card is not verified! " + response.Payment.Status + ", " + response.Payment.ResponseSummary + ", " + response.Payment.ResponseCode);
            }

            // Because of the `as` cast, a source that is not a card response becomes null and this
            // line then throws NullReferenceException.
            return (response.Payment.Source as CardSourceResponse).Id;
        }

        /// <summary>
        /// Captures an authorized payment by its payment id and returns the capture's action id,
        /// not the payment id.
        /// </summary>
        public async Task<string> CapturePayment(string secretKey, string paymentID, string publicKey = null)
        {
            CheckoutApi api = CheckoutApi.Create(secretKey, true, null);

            CaptureResponse response = await api.Payments.CaptureAsync(paymentID);
            return response.ActionId;
        }

        public async Task<AuthorizePaymentResponse> AuthorizePayment(string secretKey, long amount, string currencyCode, string customerID, string sourceID, string publicKey = null, string returnUrl = null)
        {
            CheckoutApi api = CheckoutApi.Create(secretKey, true, null);

            // The source is sent with type "id" and the saved source id as its only field, so a
            // stored card is charged instead of a fresh token.
            AlternativePaymentSource source = new AlternativePaymentSource("id")
            {
                {"id",sourceID}
            };
            // The currency code is uppercased before sending, so "usd" becomes "USD". Because
            // Capture is false, funds are only authorized, and just the payment id is returned for
            // a later CapturePayment.
            PaymentRequest<AlternativePaymentSource> paymentRequest = new PaymentRequest<AlternativePaymentSource>(source, currencyCode.ToUpper(), amount)
            {
                Reference = "ORD-09085711",
                Capture = false,
                ThreeDS = false
            };

            PaymentResponse response = await api.Payments.RequestAsync(paymentRequest);

            return new AuthorizePaymentResponse() { Id = response.Payment.Id };
        }

        /// <summary>
        /// Same zero-amount verification as AddCutomerPaymentMethod but with the customer's email
        /// instead of a customer id, so the gateway creates the customer and its id is read back
        /// from the response.
        /// </summary>
        public async Task<CustomerPaymentMethod> CreateCustomer(string secretKey, string token, Customer customer)
        {
            TokenSource source = new TokenSource(token);
            CheckoutApi api = CheckoutApi.Create(secretKey, true, null);

            PaymentRequest<TokenSource> paymentRequest = new PaymentRequest<TokenSource>(source, "USD", 0)
            {
                Capture = true,
                ThreeDS = false,
                Customer = new CustomerRequest()
                {
                    Email = customer.EmailAddress
                }
            };
            PaymentResponse response = await api.Payments.RequestAsync(paymentRequest);
            // Applies the same exact-status check and error message as AddCutomerPaymentMethod.
            if (response.Payment.Status != "Card Verified")
            {
                throw new Exception("Card is not verified! " + response.Payment.Status + ", " + response.Payment.ResponseSummary + ", " + response.Payment.ResponseCode);
            }

            // Only the card source id and the new customer id are filled in. Card display fields
            // such as last four digits and brand stay unset here.
            var paymentMethodId = (response.Payment.Source as CardSourceResponse).Id;
            return new CustomerPaymentMethod()
            {
                PaymentMethodID = paymentMethodId,
                PaymentGatewayCustomer = new PaymentGatewayCustomer()
                {
                    PaymentGatewayCustomerID = response.Payment.Customer.Id
                }
            };
        }

        /// <summary>
        /// Tokenizes raw card details with the public key. The token becomes PaymentMethodID and
        /// the last four digits, scheme and expiry come from the token response. No customer is
        /// linked yet, so the token must still go through CreateCustomer or AddCutomerPaymentMethod
        /// to become a reusable source.
        /// </summary>
        public async Task<CustomerPaymentMethod> CreatePaymentMethod(string publicKey, string cardNumber, int expMonth, int expYear, string cvc)
        {
            CheckoutApi api = CheckoutApi.Create(publicKey, true, publicKey);

            CardTokenRequest cardTokenRequest = new CardTokenRequest(cardNumber, expMonth, expYear)
            {
                Cvv = cvc
            };
            CardTokenResponse response = await api.Tokens.RequestAsync(cardTokenRequest);

            return new CustomerPaymentMethod()
            {
                CardLast4 = response.Last4,
                CardBrand = response.Scheme,
                CardExpMonth = response.ExpiryMonth,
                CardExpYear = response.ExpiryYear,
                PaymentMethodID = response.Token
            };
        }

        public async Task DeleteCustomerPaymentMethod(string secretKey, string paymentMethodId)
        {
        }
    }
}
