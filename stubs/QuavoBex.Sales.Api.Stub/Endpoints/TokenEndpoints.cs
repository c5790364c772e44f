// Stand-in for the product's backend REST API: the client-credentials token endpoint and the bearer check on every other call.
namespace QuavoBex.Sales.Api.Stub.Endpoints
{
    /// <summary>
    /// POST /connect/token takes grant_type=client_credentials with a known client id and secret
    /// and gives a bearer token; every other call must carry a valid one.
    /// </summary>
    public static class TokenEndpoints
    {
        /// <summary>
        /// Paths served without a token: the token endpoint itself, the outbox people read, the
        /// payment gateways' stand-ins, which check their own keys, and the ordering hub, whose
        /// client sends no token.
        /// </summary>
        public static readonly List<PathString> OpenPaths = new List<PathString> { "/connect/token", "/outbox", "/gateways", RalbeFenEndpoints.Prefix, "/instagram" };

        public static void MapTokenEndpoints(this WebApplication app)
        {
            app.MapPost("/connect/token", async (HttpRequest request, StubStore store) =>
            {
                if (!request.HasFormContentType)
                    return StubJson.Reply(new { error = "invalid_request" }, StatusCodes.Status400BadRequest);

                var form = await request.ReadFormAsync();
                if (form["grant_type"] != "client_credentials")
                    return StubJson.Reply(new { error = "unsupported_grant_type" }, StatusCodes.Status400BadRequest);

                bool known;
                lock (store)
                {
                    known = store.Clients.Any(c => c.ClientId == form["client_id"] && c.ClientSecret == form["client_secret"]);
                }
                if (!known)
                    return StubJson.Reply(new { error = "invalid_client" }, StatusCodes.Status401Unauthorized);

                var token = store.IssueToken(form["client_id"], form["scope"]);
                return StubJson.Reply(StubStore.Bearer(token.AccessToken));
            });
        }

        /// <summary>
        /// Answers 401 to any call outside OpenPaths whose Authorization header does not hold a
        /// bearer token issued here. CORS preflights pass.
        /// </summary>
        public static void UseBearerTokens(this WebApplication app, StubStore store)
        {
            app.Use(async (context, next) =>
            {
                var request = context.Request;
                if (HttpMethods.IsOptions(request.Method) || OpenPaths.Any(path => request.Path.StartsWithSegments(path)))
                {
                    await next();
                    return;
                }

                var header = request.Headers.Authorization.ToString();
                var token = header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase) ? header.Substring(7).Trim() : null;
                if (!store.IsTokenValid(token))
                {
                    context.Response.StatusCode = StatusCodes.Status401Unauthorized;
                    context.Response.Headers.WWWAuthenticate = "Bearer";
                    return;
                }
                await next();
            });
        }
    }
}
