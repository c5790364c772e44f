// Stand-in for the legacy Checkout.com SDK (CheckoutSDK): payments (request, get, capture, void), hosted payments, their sources and replies.
namespace Checkout.Payments
{
    public class PaymentsClient
    {
        private readonly string _secretKey;

        internal PaymentsClient(string secretKey)
        {
            _secretKey = secretKey;
        }

        /// <summary>
        /// Asks for a payment from a source; an amount of 0 only verifies the card.
        /// </summary>
        public async Task<PaymentResponse> RequestAsync<TSource>(PaymentRequest<TSource> request)
        {
            return new PaymentResponse { Payment = await ApiCall.SendAsync<PaymentProcessed>(_secretKey, HttpMethod.Post, "/payments", request) };
        }

        public Task<GetPaymentResponse> GetAsync(string paymentId)
        {
            return ApiCall.SendAsync<GetPaymentResponse>(_secretKey, HttpMethod.Get, $"/payments/{Uri.EscapeDataString(paymentId)}");
        }

        /// <summary>
        /// Takes the money an authorized payment holds.
        /// </summary>
        public Task<CaptureResponse> CaptureAsync(string paymentId)
        {
            return ApiCall.SendAsync<CaptureResponse>(_secretKey, HttpMethod.Post, $"/payments/{Uri.EscapeDataString(paymentId)}/captures", new { });
        }

        /// <summary>
        /// Releases a payment that is not captured.
        /// </summary>
        public Task VoidAsync(string paymentId)
        {
            return ApiCall.SendAsync<CaptureResponse>(_secretKey, HttpMethod.Post, $"/payments/{Uri.EscapeDataString(paymentId)}/voids", new { });
        }
    }

    public class HostedPaymentsClient
    {
        private readonly string _secretKey;

        internal HostedPaymentsClient(string secretKey)
        {
            _secretKey = secretKey;
        }

        /// <summary>
        /// Opens a payment page for an amount, where the customer enters the card.
        /// </summary>
        public Task<HostedPaymentResponse> CreateAsync(HostedPaymentRequest request)
        {
            return ApiCall.SendAsync<HostedPaymentResponse>(_secretKey, HttpMethod.Post, "/hosted-payments", request);
        }
    }

    /// <summary>
    /// A payment of an amount in the currency's smallest unit; Capture false only holds it.
    /// </summary>
    public class PaymentRequest<TSource>
    {
        public PaymentRequest(TSource source, string currency, long amount)
        {
            Source = source;
            Currency = currency;
            Amount = amount;
        }

        public TSource Source { get; }
        public string Currency { get; }
        public long Amount { get; }
        public bool Capture { get; set; } = true;
        public bool ThreeDS { get; set; }
        public string Reference { get; set; }
        public CustomerRequest Customer { get; set; }
    }

    public class HostedPaymentRequest
    {
        public HostedPaymentRequest(long amount, string currency)
        {
            Amount = amount;
            Currency = currency;
        }

        public long Amount { get; }
        public string Currency { get; }
        public bool Capture { get; set; } = true;
        public string SuccessUrl { get; set; }
        public string CancelUrl { get; set; }
        public CustomerRequest Customer { get; set; }
    }

    public class CustomerRequest
    {
        public string Id { get; set; }
        public string Email { get; set; }
    }

    /// <summary>
    /// Pays with a card token from the Tokens API.
    /// </summary>
    public class TokenSource
    {
        public TokenSource(string token)
        {
            Token = token;
        }

        public string Type => "token";
        public string Token { get; }
    }

    /// <summary>
    /// A source of another type, with its fields, e.g. type "id" with {"id", stored source id}.
    /// </summary>
    public class AlternativePaymentSource : Dictionary<string, object>
    {
        public AlternativePaymentSource(string type)
        {
            this["type"] = type;
        }
    }

    public class PaymentResponse
    {
        public PaymentProcessed Payment { get; set; }
    }

    public class PaymentProcessed
    {
        public string Id { get; set; }
        public string Status { get; set; }
        public string ResponseCode { get; set; }
        public string ResponseSummary { get; set; }
        public CardSourceResponse Source { get; set; }
        public CustomerResponse Customer { get; set; }
    }

    /// <summary>
    /// A stored card, which later payments name by its id.
    /// </summary>
    public class CardSourceResponse
    {
        public string Id { get; set; }
    }

    public class CustomerResponse
    {
        public string Id { get; set; }
    }

    public class GetPaymentResponse
    {
        public string Status { get; set; }
        public DateTime? AuthorizedOn { get; set; }
    }

    public class CaptureResponse
    {
        public string ActionId { get; set; }
    }

    public class HostedPaymentResponse
    {
        public string PaymentId { get; set; }
        public string RedirectUrl { get; set; }
    }
}
