// Stand-in for the product's backend REST API: text resources and the customer-info items built from them.
using QuavoBex.Sales.Core.Models;

namespace QuavoBex.Sales.Api.Stub.Endpoints
{
    /// <summary>
    /// TextResources/GetTextResource?key= (in the language of the system's country),
    /// CustomerInfo/LinkCustomerInfoItems?countryId=&amp;languageId= and CustomerInfo/GetFaqs?languageId=
    /// (languageId 0: the language of the system's country).
    /// </summary>
    public static class TextEndpoints
    {
        public static void MapTextEndpoints(this RouteGroupBuilder system)
        {
            system.MapGet("/TextResources/GetTextResource", (int systemId, string key, StubStore store) =>
            {
                lock (store)
                {
                    var languageId = store.SystemCountry(systemId)?.LanguageID ?? 0;
                    var resource = store.TextResource(systemId, key, languageId);
                    return resource == null ? Results.NotFound() : StubJson.Reply(resource);
                }
            });

            system.MapGet("/CustomerInfo/LinkCustomerInfoItems", (int systemId, byte countryId, int languageId, StubStore store) =>
            {
                lock (store)
                {
                    if (languageId == 0)
                        languageId = store.SystemCountry(systemId, countryId)?.LanguageID ?? 0;
                    var items = store.CustomerInfoItems.Where(i => i.SystemID == systemId && i.CountryID == countryId && i.LanguageID == languageId).Select(StubJson.Clone).ToList();
                    foreach (var item in items)
                    {
                        item.LinkResource = store.TextResource(systemId, item.LinkKey, languageId);
                        item.TitleResource = store.TextResource(systemId, item.TitleKey, languageId);
                        item.BodyResource = store.TextResource(systemId, item.BodyKey, languageId);
                    }
                    return StubJson.Reply(items);
                }
            });

            system.MapGet("/CustomerInfo/GetFaqs", (int systemId, int languageId, StubStore store) =>
            {
                lock (store)
                {
                    if (languageId == 0)
                        languageId = store.SystemCountry(systemId)?.LanguageID ?? 0;
                    // Each FAQ in order gives its question and then its answer.
                    var texts = store.Faqs.Where(f => f.SystemID == systemId).OrderBy(f => f.Postition)
                        .SelectMany(f => new[] { store.TextResource(systemId, f.QuestionKey, languageId), store.TextResource(systemId, f.AnswerKey, languageId) })
                        .Where(r => r != null)
                        .ToList();
                    return StubJson.Reply(texts);
                }
            });
        }
    }
}
