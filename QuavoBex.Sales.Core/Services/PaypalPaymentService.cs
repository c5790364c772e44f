/*
 * Runs a PayPal authorize-then-capture payment through the PayPal Checkout SDK. ApprovePayment
 * creates an order with AUTHORIZE intent and hands back the buyer's approval link and the order
 * ID. Once the buyer has approved, AuthorizePayment authorizes that order and returns the
 * authorization ID, which CapturePayment then captures. Each of these three methods builds its own
 * PayPalHttpClient against the sandbox environment and shares no state with the others.
 */
using PayPalCheckoutSdk.Core;
using PayPalCheckoutSdk.Orders;
using PayPalHttp;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;

namespace QuavoBex.Sales.Core.Services
{
    public class PaypalPaymentService : IPaymentService
    {
        /// <summary>
        /// Sends one purchase unit with the currency code upper-cased, so "eur" from the caller is
        /// sent as "EUR".
        /// </summary>
        public async Task<Dictionary<string, string>> ApprovePayment(string secretKey, string clientKey, decimal amount, string currencyCode)
        {
            // SandboxEnvironment takes the client ID first and the secret second, so clientKey
            // goes in front here.
            var client = new PayPalHttpClient(new SandboxEnvironment(clientKey, secretKey));
            var request = new OrderRequest()
            {
                CheckoutPaymentIntent = "AUTHORIZE",
                ApplicationContext = new ApplicationContext()
                {
                    CancelUrl = "https://www.example.com",
                    ReturnUrl = "https://www.example.com"
                },
                PurchaseUnits = new List<PurchaseUnitRequest>()
                {
                    new PurchaseUnitRequest()
                    {
                        // The amount is rounded to two decimals and written with a decimal
                        // point whatever the current culture. For example, 12.345 becomes "12.34"
                        // under banker's rounding.
                        AmountWithBreakdown = new AmountWithBreakdown()
                        {
                            CurrencyCode =  currencyCode?.ToUpper(),
                            Value = Math.Round(amount, 2).ToString(CultureInfo.InvariantCulture)
                        }
                    }
                }
            };

            // Prefer return=representation asks PayPal to send back the full order in the
            // response, which is where the links and ID read below come from.
            var orderCreateRequest = new OrdersCreateRequest();
            orderCreateRequest.Prefer("return=representation");
            orderCreateRequest.RequestBody(request);

            HttpResponse response = await client.Execute(orderCreateRequest);
            var result = response.Result<Order>();

            // The rel is compared in lower case, and the response must contain an approve link.
            // Its Href is the page where the buyer approves, and the order ID is returned under
            // "token".
            var approveLink = result.Links.FirstOrDefault(x => x.Rel.ToLower() == "approve");
            return new Dictionary<string, string>
            {
                { "approve", approveLink.Href },
                { "token", result.Id },
            };
        }

        public Task<string> AddCutomerPaymentMethod(string secretKey, string customerID, string paymentMethodID)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The paymentMethodID argument is the order ID that ApprovePayment returned as "token",
        /// and publicKey serves as the client ID.
        /// </summary>
        public async Task<AuthorizePaymentResponse> AuthorizePayment(string secretKey, long amount, string currencyCode, string customerID, string paymentMethodID, string publicKey, string returnUrl = null)
        {
            var client = new PayPalHttpClient(new SandboxEnvironment(publicKey, secretKey));
            var orderAuthorizeRequest = new OrdersAuthorizeRequest(paymentMethodID);
            orderAuthorizeRequest.Prefer("return=representation");
            orderAuthorizeRequest.RequestBody(new AuthorizeRequest());
            var authorizeResponse = await client.Execute(orderAuthorizeRequest);
            // The Prefer header makes the authorized order come back in full, giving access to its
            // purchase units and their payments.
            var result = authorizeResponse.Result<Order>();

            // ApprovePayment creates exactly one purchase unit, so the first unit's first
            // authorization is the one just made.
            return new AuthorizePaymentResponse
            {
                Id = result.PurchaseUnits[0].Payments.Authorizations[0].Id,
            };
        }
        public Task CancelPaymentAuthorization(string secretKey, string paymentToken)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Captures the authorization whose ID AuthorizePayment returned, sending an empty capture
        /// request body, and returns the capture ID.
        /// </summary>
        public async Task<string> CapturePayment(string secretKey, string paymentID, string publicKey)
        {
            var client = new PayPalHttpClient(new SandboxEnvironment(publicKey, secretKey));
            var authorizationlCaptureRequest = new PayPalCheckoutSdk.Payments.AuthorizationsCaptureRequest(paymentID);
            authorizationlCaptureRequest.Prefer("return=representation");
            authorizationlCaptureRequest.RequestBody(new PayPalCheckoutSdk.Payments.CaptureRequest());
            var captureResponse = await client.Execute(authorizationlCaptureRequest);
            // The capture resource is read from the response body, filled in because of the Prefer
            // header above.
            var result = captureResponse.Result<PayPalCheckoutSdk.Payments.Capture>();
            return result.Id;
        }

        public Task<CustomerPaymentMethod> CreateCustomer(string secretKey, string paymentMethodID, Customer customer)
        {
            throw new NotImplementedException();
        }

        public Task<CustomerPaymentMethod> CreatePaymentMethod(string publicKey, string cardNumber, int expMonth, int expYear, string cvc)
        {
            throw new NotImplementedException();
        }

        public Task DeleteCustomerPaymentMethod(string secretKey, string paymentMethodId)
        {
            throw new NotImplementedException();
        }

        public Task<bool> IsPaymentCanceled(string secretKey, string paymentToken)
        {
            throw new NotImplementedException();
        }

        #region Checkout Session Payment

        public Task<CheckoutUrlDto> CreateCheckoutUrl(string secretKey, long total, string currencyCode, string successUrl, string failedUrl, string customerEmail, string paymentDestinationID = "", long appFee = 0L)
        {
            throw new NotImplementedException();
        }

        public Task<bool> IsPaymentSuccessOrInProcessing(string secretKey, string paymentToken)
        {
            throw new NotImplementedException();
        }

        public Task ExpireCheckoutPaymentSession(string secretKey, string paymentToken)
        {
            throw new NotImplementedException();
        }

        public Task<bool> PaymentRequiresCapture(string secretKey, string paymentToken)
        {
            throw new NotImplementedException();
        }

        public Task<RetriveSessionData> PaymentSessionData(string secretKey, string paymentToken)
        {
            throw new NotImplementedException();
        }

        #endregion

    }
}
