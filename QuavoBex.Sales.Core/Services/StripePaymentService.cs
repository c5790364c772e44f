/*
 * Carries out the payment contract over the Stripe .NET client. Each method builds a new
 * StripeClient from the key it is given and the shared static ApiBase, so setting ApiBase once
 * redirects every call, and no other state is kept. For card payments, CreatePaymentMethod turns
 * card details into a payment method using the public key. CreateCustomer or
 * AddCutomerPaymentMethod then ties that method to a customer. AuthorizePayment creates and
 * confirms a manual-capture intent that holds the funds, and CapturePayment or
 * CancelPaymentAuthorization settles it later. CreateCheckoutUrl instead opens a hosted checkout,
 * and the status methods read the intent named by the returned token.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Stripe;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using Stripecheckout = Stripe.Checkout;

namespace QuavoBex.Sales.Core.Services
{
    public class StripePaymentService : IPaymentService
    {
        /// <summary>
        /// The Stripe API's address; null means Stripe's own. Here it points at the backend
        /// stand-in's Stripe stand-in.
        /// </summary>
        public static string ApiBase { get; set; }

        /// <summary>
        /// Attaches the payment method to the customer and returns the same ID it was passed, not a
        /// value read from Stripe's response.
        /// </summary>
        public async Task<string> AddCutomerPaymentMethod(string secretKey, string customerID, string paymentMethodID)
        {
            var stripeClient = new StripeClient(secretKey, apiBase: ApiBase);
            var paymentMethodService = new PaymentMethodService(stripeClient);
            await paymentMethodService.AttachAsync(paymentMethodID, new PaymentMethodAttachOptions { Customer = customerID });

            return paymentMethodID;
        }

        /// <summary>
        /// Takes the funds held by a manual-capture intent and returns the ID from Stripe's capture
        /// response.
        /// </summary>
        public async Task<string> CapturePayment(string secretKey, string paymentID, string publicKey = null)
        {
            var stripeClient = new StripeClient(secretKey, apiBase: ApiBase);
            var paymentIntentService = new PaymentIntentService(stripeClient);
            var pi = await paymentIntentService.CaptureAsync(paymentID);

            return pi.Id;
        }

        /// <summary>
        /// Cancels the intent, which releases any amount held by an earlier authorization.
        /// </summary>
        public async Task CancelPaymentAuthorization(string secretKey, string paymentToken)
        {
            var stripeClient = new StripeClient(secretKey, apiBase: ApiBase);
            var paymentIntentService = new PaymentIntentService(stripeClient);
            await paymentIntentService.CancelAsync(paymentToken);
        }

        /// <summary>
        /// The amount is in the currency's smallest unit, so 1250 with "gbp" means 12.50 pounds.
        /// The work takes two calls. First an intent is created with manual capture, so funds are
        /// only held until CapturePayment. Then it is confirmed with automatic 3D Secure.
        /// </summary>
        public async Task<AuthorizePaymentResponse> AuthorizePayment(string secretKey, long amount, string currencyCode, string customerID, string paymentMethodID, string publicKey = null, string returnUrl = null)
        {
            var options = new PaymentIntentCreateOptions
            {
                Amount = amount,
                Currency = currencyCode,
                Customer = customerID,
                PaymentMethod = paymentMethodID,
                CaptureMethod = "manual",
                UseStripeSdk = true,
            };

            var stripeClient = new StripeClient(secretKey, apiBase: ApiBase);
            var paymentIntentService = new PaymentIntentService(stripeClient);
            var paymentIntent = await paymentIntentService.CreateAsync(options);
            var confirmOptions = new PaymentIntentConfirmOptions
            {
                ReturnUrl = returnUrl,
                PaymentMethodOptions = new PaymentIntentPaymentMethodOptionsOptions
                {
                    Card = new PaymentIntentPaymentMethodOptionsCardOptions
                    {
                        RequestThreeDSecure = "automatic"
                    }
                }
            };
            // NextStepUrl is set only when Stripe asks for a redirect, such as a 3D Secure check.
            // The caller must send the user there, and Stripe returns them to returnUrl. A null
            // value means no redirect is needed.
            var confirmedIntent = await paymentIntentService.ConfirmAsync(paymentIntent.Id, confirmOptions);

            return new AuthorizePaymentResponse
            {
                Id = confirmedIntent.Id,
                NextStepUrl = confirmedIntent.NextAction?.RedirectToUrl?.Url
            };
        }

        /// <summary>
        /// The Stripe customer's name is the first and last names joined by one space. Only the
        /// payment method ID and the new customer ID are returned, and the card fields stay unset.
        /// </summary>
        public async Task<CustomerPaymentMethod> CreateCustomer(string secretKey, string paymentMethodID, Models.Customer customer)
        {
            var stripeClient = new StripeClient(secretKey, apiBase: ApiBase);
            var customerOptions = new CustomerCreateOptions
            {
                PaymentMethod = paymentMethodID,
                Email = customer.EmailAddress,
                Name = customer.FirstName + " " + customer.LastName
            };

            var customerService = new CustomerService(stripeClient);
            var stripeCustomer = await customerService.CreateAsync(customerOptions);

            return new CustomerPaymentMethod
            {
                PaymentMethodID = paymentMethodID,
                PaymentGatewayCustomer = new PaymentGatewayCustomer
                {
                    PaymentGatewayCustomerID = stripeCustomer.Id
                }
            };
        }

        /// <summary>
        /// Uses the public key rather than the secret one. The card number, expiry and CVC go to
        /// Stripe, and only the card's last four digits, brand and expiry come back.
        /// </summary>
        public async Task<CustomerPaymentMethod> CreatePaymentMethod(string publicKey, string cardNumber, int expMonth, int expYear, string cvc)
        {
            var stripeClient = new StripeClient(publicKey, apiBase: ApiBase);
            var paymentMethodService = new PaymentMethodService(stripeClient);
            var options = new PaymentMethodCreateOptions
            {
                Card = new PaymentMethodCardOptions
                {
                    Cvc = cvc,
                    ExpMonth = expMonth,
                    ExpYear = expYear,
                    Number = cardNumber
                },
                Type = "card",
                BillingDetails = new PaymentMethodBillingDetailsOptions()
            };
            var paymentMethod = await paymentMethodService.CreateAsync(options);
            return new CustomerPaymentMethod
            {
                PaymentMethodID = paymentMethod.Id,
                CardLast4 = paymentMethod.Card.Last4,
                CardBrand = paymentMethod.Card.Brand,
                CardExpMonth = paymentMethod.Card.ExpMonth,
                CardExpYear = paymentMethod.Card.ExpYear
            };
        }

        /// <summary>
        /// Detaching removes the payment method from its customer, after which it cannot be used
        /// for that customer again.
        /// </summary>
        public async Task DeleteCustomerPaymentMethod(string secretKey, string paymentMethodId)
        {
            var stripeClient = new StripeClient(secretKey, apiBase: ApiBase);
            var paymentMethodService = new PaymentMethodService(stripeClient);
            await paymentMethodService.DetachAsync(paymentMethodId);
        }

        /// <summary>
        /// "requires_payment_method" is also counted as cancelled. Stripe sets that status when an
        /// attempt fails or no method is attached yet, so such intents read as cancelled here.
        /// </summary>
        public async Task<bool> IsPaymentCanceled(string secretKey, string paymentToken)
        {
            var stripeClient = new StripeClient(secretKey, apiBase: ApiBase);
            var paymentIntentService = new PaymentIntentService(stripeClient);
            PaymentIntent paymentIntent = await paymentIntentService.GetAsync(paymentToken);
            return paymentIntent.Status == "canceled" || paymentIntent.Status == "requires_payment_method";
        }

        /// <summary>
        /// Builds one line item named "Total" with quantity 1 and a unit amount of total, so the
        /// session charges exactly total. Capture is manual, as in AuthorizePayment.
        /// </summary>
        public async Task<CheckoutUrlDto> CreateCheckoutUrl(string secretKey, long total, string currencyCode, string successUrl, string failedUrl, string customerEmail, string paymentDestinationID = "", long appFee = 0)
        {
            var options = new Stripecheckout.SessionCreateOptions
            {
                CustomerEmail = customerEmail,
                PaymentIntentData = new Stripecheckout.SessionPaymentIntentDataOptions
                {
                    CaptureMethod = "manual",
                },
                SuccessUrl = successUrl,
                CancelUrl = failedUrl,
                LineItems = new List<Stripecheckout.SessionLineItemOptions>
                {
                    new Stripecheckout.SessionLineItemOptions
                    {
                        PriceData = new Stripecheckout.SessionLineItemPriceDataOptions
                        {
                            UnitAmount = total,
                            Currency = currencyCode,
                            ProductData = new Stripecheckout.SessionLineItemPriceDataProductDataOptions { Name = "Total" },
                        },
                        Quantity = 1,
                    },
                },
                Mode = "payment",
            };

            // The money is routed to another account only when both a destination and a positive
            // fee are given. With total 2000 and appFee 150, the destination receives 1850 and the
            // fee stays with the platform. A fee of zero or a blank destination leaves a plain
            // charge.
            if (!string.IsNullOrWhiteSpace(paymentDestinationID) && appFee > 0)
            {
                options.PaymentIntentData.ApplicationFeeAmount = appFee;
                options.PaymentIntentData.OnBehalfOf = paymentDestinationID;
                options.PaymentIntentData.TransferData = new Stripecheckout.SessionPaymentIntentDataTransferDataOptions
                {
                    Destination = paymentDestinationID,
                };
            }

            var stripeClient = new StripeClient(secretKey, apiBase: ApiBase);
            var service = new Stripecheckout.SessionService(stripeClient);
            var session = await service.CreateAsync(options);

            // PaymentToken is the payment intent ID, not the session ID, so the status checks
            // below can read the intent directly.
            return new CheckoutUrlDto
            {
                Url = session.Url,
                PaymentToken = session.PaymentIntentId,
                PaymentGatewayType = PaymentGatewayType.Stripe,
            };
        }
        /// <summary>
        /// True for a completed payment and also for one still "processing", so both count as not
        /// failed.
        /// </summary>
        public async Task<bool> IsPaymentSuccessOrInProcessing(string secretKey, string paymentToken)
        {
            var stripeClient = new StripeClient(secretKey, apiBase: ApiBase);
            var paymentIntentService = new PaymentIntentService(stripeClient);
            PaymentIntent paymentIntent = await paymentIntentService.GetAsync(paymentToken);
            return paymentIntent.Status == "succeeded" || paymentIntent.Status == "processing";
        }
        /// <summary>
        /// Expires the checkout session with the given ID, so it can no longer be paid.
        /// </summary>
        public async Task ExpireCheckoutPaymentSession(string secretKey, string paymentToken)
        {
            var stripeClient = new StripeClient(secretKey, apiBase: ApiBase);
            var sessionService = new Stripecheckout.SessionService(stripeClient);
            await sessionService.ExpireAsync(paymentToken);
        }
        /// <summary>
        /// True only when the funds are authorized and waiting for capture.
        /// </summary>
        public async Task<bool> PaymentRequiresCapture(string secretKey, string paymentToken)
        {
            var stripeClient = new StripeClient(secretKey, apiBase: ApiBase);
            var paymentIntentService = new PaymentIntentService(stripeClient);
            PaymentIntent paymentIntent = await paymentIntentService.GetAsync(paymentToken);
            return paymentIntent.Status == "requires_capture";
        }
        /// <summary>
        /// Returns Stripe's raw status string together with the charge time, for callers to
        /// interpret.
        /// </summary>
        public async Task<RetriveSessionData> PaymentSessionData(string secretKey, string paymentToken)
        {
            var stripeClient = new StripeClient(secretKey, apiBase: ApiBase);
            var paymentIntentService = new PaymentIntentService(stripeClient);
            // The latest charge is expanded so charge data comes back in the same call.
            var options = new PaymentIntentGetOptions
            {
                Expand = new List<string>
                {
                    "latest_charge",
                },
            };
            PaymentIntent paymentIntent = await paymentIntentService.GetAsync(paymentToken, options);
            DateTime? authorizationDate = null;
            // With no charge yet, AuthorizationDate stays null; otherwise it takes the creation
            // time of the latest charge.
            if (paymentIntent.LatestCharge != null)
            {
                authorizationDate = paymentIntent.LatestCharge.Created;
            }
            return new RetriveSessionData
            {
                Status = paymentIntent.Status,              
                AuthorizationDate = authorizationDate
            };
        }
    }
}
