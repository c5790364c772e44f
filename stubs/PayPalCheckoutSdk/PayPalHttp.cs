// Stand-in for the PayPalHttp package (the HTTP core under PayPal's checkout SDK): a request, its response and a client that sends JSON.
using System.Net.Http.Headers;
using System.Text;
using System.Text.Json;

namespace PayPalHttp
{
    /// <summary>
    /// A call to the PayPal API: its path, its verb, its headers and the body to send as JSON.
    /// </summary>
    public class HttpRequest
    {
        public HttpRequest(string path, HttpMethod verb)
        {
            Path = path;
            Verb = verb;
        }

        public string Path { get; }
        public HttpMethod Verb { get; }
        public Dictionary<string, string> Headers { get; } = new Dictionary<string, string>();
        public object Body { get; private set; }

        /// <summary>
        /// Asks for a reply shape, e.g. "return=representation" for the whole resource.
        /// </summary>
        public void Prefer(string prefer)
        {
            Headers["Prefer"] = prefer;
        }

        public void RequestBody(object body)
        {
            Body = body;
        }
    }

    /// <summary>
    /// A successful reply; Result reads its JSON body.
    /// </summary>
    public class HttpResponse
    {
        private readonly string _json;

        public HttpResponse(string json)
        {
            _json = json;
        }

        public T Result<T>()
        {
            return JsonSerializer.Deserialize<T>(_json, HttpClient.Json);
        }
    }

    /// <summary>
    /// Sends requests to an API base address; a reply that is not a success throws with its body.
    /// </summary>
    public class HttpClient
    {
        internal static readonly JsonSerializerOptions Json = new JsonSerializerOptions { PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower };

        private static readonly System.Net.Http.HttpClient Http = new System.Net.Http.HttpClient();

        private readonly string _baseUrl;

        protected HttpClient(string baseUrl)
        {
            _baseUrl = baseUrl;
        }

        protected virtual AuthenticationHeaderValue Authorization => null;

        public async Task<HttpResponse> Execute(HttpRequest request)
        {
            var message = new HttpRequestMessage(request.Verb, _baseUrl.TrimEnd('/') + request.Path);
            message.Headers.Authorization = Authorization;
            foreach (var header in request.Headers)
                message.Headers.TryAddWithoutValidation(header.Key, header.Value);
            if (request.Body != null)
                message.Content = new StringContent(JsonSerializer.Serialize(request.Body, Json), Encoding.UTF8, "application/json");

            using var reply = await Http.SendAsync(message);
            var json = await reply.Content.ReadAsStringAsync();
            if (!reply.IsSuccessStatusCode)
                throw new HttpRequestException($"PayPal answered {(int)reply.StatusCode}: {json}", null, reply.StatusCode);
            return new HttpResponse(json);
        }
    }
}
