// Stand-in for the product's backend REST API: the messaging outbox, where "sent" emails and SMS wait to be read.
namespace QuavoBex.Sales.Api.Stub.Endpoints
{
    /// <summary>
    /// GET /outbox lists the messages sent through StubStore.SendMessage, oldest first.
    /// </summary>
    public static class OutboxEndpoints
    {
        public static void MapOutboxEndpoints(this WebApplication app)
        {
            app.MapGet("/outbox", (StubStore store) =>
            {
                lock (store)
                {
                    return StubJson.Reply(store.Outbox);
                }
            });
        }
    }
}
