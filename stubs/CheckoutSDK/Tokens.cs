// Stand-in for the legacy Checkout.com SDK (CheckoutSDK): card tokens, made with the account's public key.
namespace Checkout.Tokens
{
    public class TokensClient
    {
        private readonly string _publicKey;

        internal TokensClient(string publicKey)
        {
            _publicKey = publicKey;
        }

        /// <summary>
        /// Turns card details into a short-lived token that a payment can use once.
        /// </summary>
        public Task<CardTokenResponse> RequestAsync(CardTokenRequest request)
        {
            return ApiCall.SendAsync<CardTokenResponse>(_publicKey, HttpMethod.Post, "/tokens", request);
        }
    }

    public class CardTokenRequest
    {
        public CardTokenRequest(string number, int expiryMonth, int expiryYear)
        {
            Number = number;
            ExpiryMonth = expiryMonth;
            ExpiryYear = expiryYear;
        }

        public string Number { get; }
        public int ExpiryMonth { get; }
        public int ExpiryYear { get; }
        public string Cvv { get; set; }
    }

    public class CardTokenResponse
    {
        public string Token { get; set; }
        public string Scheme { get; set; }
        public string Last4 { get; set; }
        public int ExpiryMonth { get; set; }
        public int ExpiryYear { get; set; }
    }
}
