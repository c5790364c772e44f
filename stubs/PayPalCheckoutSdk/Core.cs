// Stand-in for the PayPalCheckoutSdk package: its sandbox environment and the client that signs calls with the app's credentials.
using System.Net.Http.Headers;
using System.Text;

namespace PayPalCheckoutSdk.Core
{
    /// <summary>
    /// The PayPal sandbox, reached with an app's client id and secret.
    /// </summary>
    public class SandboxEnvironment
    {
        /// <summary>
        /// The sandbox API's address: a setting, here the backend stand-in's PayPal stand-in.
        /// </summary>
        public static string BaseUrl { get; set; }

        public SandboxEnvironment(string clientId, string clientSecret)
        {
            ClientId = clientId;
            ClientSecret = clientSecret;
        }

        public string ClientId { get; }
        public string ClientSecret { get; }
    }

    /// <summary>
    /// Sends each call to the sandbox with the app's credentials (HTTP basic).
    /// </summary>
    public class PayPalHttpClient : PayPalHttp.HttpClient
    {
        private readonly SandboxEnvironment _environment;

        public PayPalHttpClient(SandboxEnvironment environment) : base(SandboxEnvironment.BaseUrl)
        {
            _environment = environment;
        }

        protected override AuthenticationHeaderValue Authorization =>
            new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(_environment.ClientId + ":" + _environment.ClientSecret)));
    }
}
