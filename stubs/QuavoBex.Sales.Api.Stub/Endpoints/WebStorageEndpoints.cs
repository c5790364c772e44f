// Stand-in for the product's backend REST API: web storage, values kept per browser session and key.
using QuavoBex.Sales.Core.Models;

namespace QuavoBex.Sales.Api.Stub.Endpoints
{
    /// <summary>
    /// WebStorage/GetWebStorageDataByDataType?key=&amp;sessionId= gives the stored record (404 if
    /// none); WebStorage/SetWebStorageData (a WebStorage body) adds or replaces the record of its
    /// session and key.
    /// </summary>
    public static class WebStorageEndpoints
    {
        public static void MapWebStorageEndpoints(this RouteGroupBuilder system)
        {
            system.MapGet("/WebStorage/GetWebStorageDataByDataType", (int systemId, int key, Guid sessionId, StubStore store) =>
            {
                lock (store)
                {
                    var stored = store.WebStorageItems.FirstOrDefault(w => w.SystemID == systemId && w.SessionID == sessionId && w.Key == key);
                    return stored == null ? Results.NotFound() : StubJson.Reply(stored);
                }
            });

            system.MapPost("/WebStorage/SetWebStorageData", async (int systemId, HttpRequest request, StubStore store) =>
            {
                var sent = await StubJson.ReadAsync<WebStorage>(request);
                if (sent == null)
                    return Results.BadRequest();
                lock (store)
                {
                    var stored = store.WebStorageItems.FirstOrDefault(w => w.SystemID == systemId && w.SessionID == sent.SessionID && w.Key == sent.Key);
                    if (stored == null)
                    {
                        stored = new WebStorage { StorageID = store.WebStorageItems.Count + 1, SystemID = systemId, SessionID = sent.SessionID, Key = sent.Key };
                        store.WebStorageItems.Add(stored);
                    }
                    stored.Data = sent.Data;
                    stored.CustomerID = sent.CustomerID;
                    stored.CountryID = sent.CountryID;
                    return StubJson.Reply(stored);
                }
            });
        }
    }
}
