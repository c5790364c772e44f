// Stand-in for the product's backend REST API: the logging API, which stores errors and events and lists them.
using QuavoBex.Sales.Core.Models;

namespace QuavoBex.Sales.Api.Stub.Endpoints
{
    /// <summary>
    /// POST /api/Error and /api/Event store the entry sent (numbered on arrival); GET of the same
    /// paths lists them.
    /// </summary>
    public static class LoggingEndpoints
    {
        public static void MapLoggingEndpoints(this WebApplication app)
        {
            app.MapPost("/api/Error", async (HttpRequest request, StubStore store) =>
            {
                var error = await StubJson.ReadAsync<Error>(request);
                if (error == null)
                    return Results.BadRequest();
                lock (store)
                {
                    error.ErrorID = store.Errors.Count + 1;
                    store.Errors.Add(error);
                    return StubJson.Reply(error);
                }
            });
            app.MapGet("/api/Error", (StubStore store) =>
            {
                lock (store)
                {
                    return StubJson.Reply(store.Errors);
                }
            });

            app.MapPost("/api/Event", async (HttpRequest request, StubStore store) =>
            {
                var loggedEvent = await StubJson.ReadAsync<Event>(request);
                if (loggedEvent == null)
                    return Results.BadRequest();
                lock (store)
                {
                    loggedEvent.EventID = store.Events.Count + 1;
                    store.Events.Add(loggedEvent);
                    return StubJson.Reply(loggedEvent);
                }
            });
            app.MapGet("/api/Event", (StubStore store) =>
            {
                lock (store)
                {
                    return StubJson.Reply(store.Events);
                }
            });
        }
    }
}
