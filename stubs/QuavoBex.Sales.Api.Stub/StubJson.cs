// Stand-in for the product's backend REST API: its JSON, written and read with Newtonsoft.Json like the client does.
using Newtonsoft.Json;

namespace QuavoBex.Sales.Api.Stub
{
    /// <summary>
    /// Reads request bodies and writes replies with the client's own serializer settings, so
    /// models round-trip exactly.
    /// </summary>
    public static class StubJson
    {
        public static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore
        };

        /// <summary>
        /// A JSON reply; serialized at once, so callers may build it while holding the store's lock.
        /// </summary>
        public static IResult Reply(object value, int statusCode = StatusCodes.Status200OK)
        {
            return Results.Content(JsonConvert.SerializeObject(value, Settings), "application/json", null, statusCode);
        }

        public static async Task<T> ReadAsync<T>(HttpRequest request)
        {
            using var reader = new StreamReader(request.Body);
            return JsonConvert.DeserializeObject<T>(await reader.ReadToEndAsync(), Settings);
        }

        /// <summary>
        /// A deep copy, so navigation properties can be filled for a reply without changing the
        /// stored rows.
        /// </summary>
        public static T Clone<T>(T value)
        {
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(value, Settings), Settings);
        }
    }
}
