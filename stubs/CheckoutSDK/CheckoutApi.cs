// Stand-in for the legacy Checkout.com SDK (CheckoutSDK): the API entry point and the JSON calls under its clients.
using System.Text;
using System.Text.Json;
using Checkout.Payments;
using Checkout.Tokens;

namespace Checkout
{
    /// <summary>
    /// The Checkout.com API for one account: payments and hosted payments with the secret key,
    /// card tokens with the public key.
    /// </summary>
    public class CheckoutApi
    {
        /// <summary>
        /// The API's address: a setting, here the backend stand-in's Checkout.com stand-in. The
        /// sandbox and live accounts both go there.
        /// </summary>
        public static string ApiUri { get; set; }

        private CheckoutApi(string secretKey, string publicKey)
        {
            Payments = new PaymentsClient(secretKey);
            HostedPayments = new HostedPaymentsClient(secretKey);
            Tokens = new TokensClient(publicKey);
        }

        public static CheckoutApi Create(string secretKey, bool useSandbox, string publicKey)
        {
            return new CheckoutApi(secretKey, publicKey);
        }

        public PaymentsClient Payments { get; }
        public HostedPaymentsClient HostedPayments { get; }
        public TokensClient Tokens { get; }
    }

    /// <summary>
    /// Sends one call with an account key and reads its JSON reply; a reply that is not a success
    /// throws with its body.
    /// </summary>
    internal static class ApiCall
    {
        internal static readonly JsonSerializerOptions Json = new JsonSerializerOptions { PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower };

        private static readonly HttpClient Http = new HttpClient();

        public static async Task<T> SendAsync<T>(string key, HttpMethod method, string path, object body = null)
        {
            var message = new HttpRequestMessage(method, CheckoutApi.ApiUri.TrimEnd('/') + path);
            message.Headers.TryAddWithoutValidation("Authorization", key);
            if (body != null)
                message.Content = new StringContent(JsonSerializer.Serialize(body, body.GetType(), Json), Encoding.UTF8, "application/json");

            using var reply = await Http.SendAsync(message);
            var json = await reply.Content.ReadAsStringAsync();
            if (!reply.IsSuccessStatusCode)
                throw new HttpRequestException($"Checkout.com answered {(int)reply.StatusCode}: {json}", null, reply.StatusCode);
            return JsonSerializer.Deserialize<T>(json, Json);
        }
    }
}
