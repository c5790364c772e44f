// Stand-in for the product's backend REST API: languages, and the FAQs and customer-info items with their texts in each language.
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Models;
using static QuavoBex.Sales.Api.Stub.Endpoints.BackOfficeEndpoints;

namespace QuavoBex.Sales.Api.Stub.Endpoints
{
    /// <summary>
    /// Languages/GetAllLanguagesAndFlags?withFlags= and GetLanguageDetails?languageId=;
    /// Faqs/GetFaqList (each FAQ in each language it has text in), GetFaqItemByFaqId?id= (in the
    /// system's language, or else its first), UpdateFaqItem (adds an FAQ when FaqId is 0, and sets
    /// its question and answer in the item's language) and DeleteFaqItem?id= (the list left);
    /// CustomerInfo/GetCustomerIntoItem?customerInfoItemId=, CustomerIntoItemDetails?languageId=
    /// (the item with its texts in that language), InsertCustomerIntoItem, UpdateCustomerIntoItem and
    /// DeleteCustomerInfoItem?id=&amp;languageId=. An item belongs to a country of the system and a
    /// language; a link has no title or body.
    /// </summary>
    public static class ContentEndpoints
    {
        public static void MapContentEndpoints(this RouteGroupBuilder system)
        {
            system.MapGet("/Languages/GetAllLanguagesAndFlags", (bool withFlags, StubStore store) =>
            {
                lock (store)
                {
                    return StubJson.Reply(store.Languages.OrderBy(l => l.LanguageID).Select(l =>
                    {
                        var language = StubJson.Clone(l);
                        language.Flag = withFlags ? store.FlagImages.FirstOrDefault(f => f.FlagID == l.FlagID) : null;
                        return language;
                    }).ToList());
                }
            });

            system.MapGet("/Languages/GetLanguageDetails", (int languageId, StubStore store) =>
            {
                lock (store)
                {
                    var language = store.Languages.FirstOrDefault(l => l.LanguageID == languageId);
                    return language == null ? Results.NotFound() : StubJson.Reply(language);
                }
            });

            system.MapGet("/Faqs/GetFaqList", (int systemId, StubStore store) =>
            {
                lock (store)
                {
                    return StubJson.Reply(FaqList(store, systemId));
                }
            });

            system.MapGet("/Faqs/GetFaqItemByFaqId", (int systemId, int id, StubStore store) =>
            {
                lock (store)
                {
                    var items = FaqList(store, systemId).Where(f => f.FaqId == id).ToList();
                    var languageId = store.SystemCountry(systemId)?.LanguageID;
                    var item = items.FirstOrDefault(f => f.LanguageId == languageId) ?? items.FirstOrDefault();
                    return item == null ? Results.NotFound() : StubJson.Reply(item);
                }
            });

            system.MapPost("/Faqs/UpdateFaqItem", async (int systemId, HttpRequest request, StubStore store) =>
            {
                var sent = await StubJson.ReadAsync<FaqDto>(request);
                if (string.IsNullOrWhiteSpace(sent?.QuestionValue) || string.IsNullOrWhiteSpace(sent.AnswerValue))
                    return Refuse("An FAQ needs a question and an answer.");
                lock (store)
                {
                    if (!store.Languages.Any(l => l.LanguageID == sent.LanguageId))
                        return Refuse("No such language.");
                    var faq = store.Faqs.FirstOrDefault(f => f.SystemID == systemId && f.FaqID == sent.FaqId);
                    if (faq == null && sent.FaqId != 0)
                        return Results.NotFound();
                    if (faq == null)
                    {
                        var id = StubStore.NextId(store.Faqs, f => f.FaqID);
                        faq = new S_Faqs { FaqID = id, SystemID = systemId, QuestionKey = $"Q{id}", AnswerKey = $"A{id}", Postition = (short)StubStore.NextId(store.Faqs.Where(f => f.SystemID == systemId), f => f.Postition) };
                        store.Faqs.Add(faq);
                    }
                    SetText(store, systemId, faq.QuestionKey, sent.LanguageId.Value, sent.QuestionValue);
                    SetText(store, systemId, faq.AnswerKey, sent.LanguageId.Value, sent.AnswerValue);
                    return StubJson.Reply(FaqList(store, systemId).First(f => f.FaqId == faq.FaqID && f.LanguageId == sent.LanguageId));
                }
            });

            system.MapDelete("/Faqs/DeleteFaqItem", (int systemId, int id, StubStore store) =>
            {
                lock (store)
                {
                    var faq = store.Faqs.FirstOrDefault(f => f.SystemID == systemId && f.FaqID == id);
                    if (faq == null)
                        return Results.NotFound();
                    store.Faqs.Remove(faq);
                    store.TextResources.RemoveAll(r => r.SystemID == systemId && (r.Key == faq.QuestionKey || r.Key == faq.AnswerKey));
                    return StubJson.Reply(FaqList(store, systemId));
                }
            });

            MapCustomerInfoEndpoints(system);
        }

        private static void MapCustomerInfoEndpoints(RouteGroupBuilder system)
        {
            system.MapGet("/CustomerInfo/GetCustomerIntoItem", (int systemId, int customerInfoItemId, StubStore store) =>
            {
                lock (store)
                {
                    var item = store.CustomerInfoItems.FirstOrDefault(i => i.SystemID == systemId && i.CustomerInfoItemID == customerInfoItemId);
                    return item == null ? Results.NotFound() : StubJson.Reply(item);
                }
            });

            system.MapPost("/CustomerInfo/CustomerIntoItemDetails", async (int systemId, int languageId, HttpRequest request, StubStore store) =>
            {
                var item = await StubJson.ReadAsync<CustomerInfoItem>(request);
                lock (store)
                {
                    item.LinkResource = store.TextResource(systemId, item.LinkKey, languageId);
                    item.TitleResource = store.TextResource(systemId, item.TitleKey, languageId);
                    item.BodyResource = store.TextResource(systemId, item.BodyKey, languageId);
                    return StubJson.Reply(item);
                }
            });

            system.MapPost("/CustomerInfo/InsertCustomerIntoItem", async (int systemId, HttpRequest request, StubStore store) => await SaveCustomerInfoItem(systemId, request, store, true));
            system.MapPost("/CustomerInfo/UpdateCustomerIntoItem", async (int systemId, HttpRequest request, StubStore store) => await SaveCustomerInfoItem(systemId, request, store, false));

            system.MapDelete("/CustomerInfo/DeleteCustomerInfoItem", (int systemId, int id, int languageId, StubStore store) =>
            {
                lock (store)
                {
                    var item = store.CustomerInfoItems.FirstOrDefault(i => i.SystemID == systemId && i.CustomerInfoItemID == id && i.LanguageID == languageId);
                    if (item == null)
                        return Results.NotFound();
                    store.CustomerInfoItems.Remove(item);
                    // Items with the same link text share their texts.
                    var keys = new[] { item.LinkKey, item.TitleKey, item.BodyKey }.Where(k => k != null && !store.CustomerInfoItems.Any(i => i.SystemID == systemId && i.LanguageID == languageId && (i.LinkKey == k || i.TitleKey == k || i.BodyKey == k)));
                    store.TextResources.RemoveAll(r => r.SystemID == systemId && r.LanguageID == languageId && keys.Contains(r.Key));
                    return Results.Ok();
                }
            });
        }

        /// <summary>
        /// Stores an item of a country of the system in a language, and its texts; a link's title
        /// and body keys are cleared.
        /// </summary>
        private static async Task<IResult> SaveCustomerInfoItem(int systemId, HttpRequest request, StubStore store, bool isNew)
        {
            var sent = await StubJson.ReadAsync<CustomerInfoItem>(request);
            if (string.IsNullOrWhiteSpace(sent?.LinkResource?.Value) || string.IsNullOrWhiteSpace(sent.LinkKey) || !Enum.IsDefined(sent.Type))
                return Refuse("An item needs a type and a link text.");
            if (sent.Type != CustomerInfoType.Link && (string.IsNullOrWhiteSpace(sent.TitleResource?.Value) || string.IsNullOrWhiteSpace(sent.BodyResource?.Value)))
                return Refuse("An item that is not a link needs a title and a body.");
            lock (store)
            {
                if (store.SystemCountry(systemId, sent.CountryID) == null || !store.Languages.Any(l => l.LanguageID == sent.LanguageID))
                    return Refuse("No such country or language.");
                var stored = store.CustomerInfoItems.FirstOrDefault(i => i.SystemID == systemId && i.CustomerInfoItemID == sent.CustomerInfoItemID);
                if (isNew == (stored != null))
                    return isNew ? Refuse("The item is already stored.") : Results.NotFound();
                if (isNew)
                {
                    stored = new CustomerInfoItem { CustomerInfoItemID = StubStore.NextId(store.CustomerInfoItems, i => i.CustomerInfoItemID), SystemID = systemId };
                    store.CustomerInfoItems.Add(stored);
                }
                var isLink = sent.Type == CustomerInfoType.Link;
                (stored.CountryID, stored.LanguageID, stored.Type, stored.LinkKey) = (sent.CountryID, sent.LanguageID, sent.Type, sent.LinkKey);
                (stored.TitleKey, stored.BodyKey) = isLink ? (null, null) : (sent.TitleKey, sent.BodyKey);
                SetText(store, systemId, stored.LinkKey, stored.LanguageID, sent.LinkResource.Value);
                if (!isLink)
                {
                    SetText(store, systemId, stored.TitleKey, stored.LanguageID, sent.TitleResource.Value);
                    SetText(store, systemId, stored.BodyKey, stored.LanguageID, sent.BodyResource.Value);
                }
                return StubJson.Reply(stored);
            }
        }

        /// <summary>
        /// Each FAQ of the system, in order, once for each language it has both texts in.
        /// </summary>
        private static List<FaqDto> FaqList(StubStore store, int systemId)
        {
            return store.Faqs.Where(f => f.SystemID == systemId).OrderBy(f => f.Postition).SelectMany(f => store.Languages.Select(l => new FaqDto
            {
                SystemID = systemId,
                FaqId = f.FaqID,
                QuestionKey = f.QuestionKey,
                AnswerKey = f.AnswerKey,
                Postition = f.Postition,
                QuestionValue = store.TextResource(systemId, f.QuestionKey, l.LanguageID)?.Value,
                AnswerValue = store.TextResource(systemId, f.AnswerKey, l.LanguageID)?.Value,
                LanguageId = l.LanguageID,
                LanguageName = l.Name
            })).Where(f => f.QuestionValue != null && f.AnswerValue != null).ToList();
        }

        /// <summary>
        /// Adds or replaces the system's text of a key in a language.
        /// </summary>
        internal static void SetText(StubStore store, int systemId, string key, int languageId, string value)
        {
            var resource = store.TextResource(systemId, key, languageId);
            if (resource == null)
                store.TextResources.Add(resource = new S_TextResources { SystemID = systemId, Key = key, LanguageID = languageId });
            resource.Value = value.Trim();
        }
    }
}
