// Stand-in for the product's backend REST API: message templates, the images uploaded for them and the settings the back office writes.
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Models;
using static QuavoBex.Sales.Api.Stub.Endpoints.BackOfficeEndpoints;

namespace QuavoBex.Sales.Api.Stub.Endpoints
{
    /// <summary>
    /// MessageTemplates/GetMessageTemplatesList, InitAddEditMessageTemplatePage (the system's
    /// countries and the languages, and with ?countryID=&amp;languageID=&amp;messageTemplateType= that
    /// template), AddMessageTemplate and EditMessageTemplate (one template of a type per country and
    /// language; it needs a body) and DeleteMessageTemplate?countryID=&amp;languageID=&amp;messageTypeID=,
    /// each answering success and a message; Menus/GetSyncMenuUID (the folder of the system's
    /// images); Images/UploadDirectImage?guid= (a PNG, JPEG or GIF file into that folder);
    /// Settings/CreateUpdateSetting (sets a setting's value, adding the setting if need be).
    /// </summary>
    public static class MessageTemplateEndpoints
    {
        private static readonly byte[][] ImageSignatures = { new byte[] { 0x89, 0x50, 0x4E, 0x47 }, new byte[] { 0xFF, 0xD8, 0xFF }, "GIF8"u8.ToArray() };

        public static void MapMessageTemplateEndpoints(this RouteGroupBuilder system)
        {
            system.MapGet("/MessageTemplates/GetMessageTemplatesList", (int systemId, StubStore store) =>
            {
                lock (store)
                {
                    return StubJson.Reply(store.MessageTemplates.Where(t => t.SystemID == systemId).OrderBy(t => t.CountryID).ThenBy(t => t.LanguageID).ThenBy(t => t.MessageType).ToList());
                }
            });

            system.MapGet("/MessageTemplates/InitAddEditMessageTemplatePage", (int systemId, int? countryID, int? languageID, MessageTemplateType? messageTemplateType, StubStore store) =>
            {
                lock (store)
                {
                    return StubJson.Reply(new AddEditMessageTemplateDto
                    {
                        MessageTemplate = store.MessageTemplates.FirstOrDefault(t => t.SystemID == systemId && t.CountryID == countryID && t.LanguageID == languageID && t.MessageType == messageTemplateType),
                        Countires = store.SystemsCountries.Where(sc => sc.SystemID == systemId).Select(sc => new KeyValuePair<int, string>(sc.CountryID, store.Countries.First(c => c.CountryID == sc.CountryID).Name)).ToList(),
                        Languages = store.Languages.Select(l => new KeyValuePair<int, string>(l.LanguageID, l.Name)).ToList()
                    });
                }
            });

            system.MapPost("/MessageTemplates/AddMessageTemplate", async (int systemId, HttpRequest request, StubStore store) => await Save(systemId, request, store, true));
            system.MapPost("/MessageTemplates/EditMessageTemplate", async (int systemId, HttpRequest request, StubStore store) => await Save(systemId, request, store, false));

            system.MapDelete("/MessageTemplates/DeleteMessageTemplate", (int systemId, int countryID, int languageID, int messageTypeID, StubStore store) =>
            {
                lock (store)
                {
                    var removed = store.MessageTemplates.RemoveAll(t => t.SystemID == systemId && t.CountryID == countryID && t.LanguageID == languageID && (int)t.MessageType == messageTypeID) > 0;
                    return Answer(removed, removed ? "" : "No such template.");
                }
            });

            system.MapGet("/Menus/GetSyncMenuUID", (int systemId, StubStore store) =>
            {
                lock (store)
                {
                    var row = store.SystemCountry(systemId);
                    return row == null ? Results.NotFound() : StubJson.Reply(row.SyncMenuUID);
                }
            });

            system.MapPost("/Images/UploadDirectImage", async (int systemId, Guid guid, HttpRequest request, StubStore store) =>
            {
                var file = await StubJson.ReadAsync<KeyValuePair<string, byte[]>>(request);
                if (string.IsNullOrWhiteSpace(file.Key) || file.Key != Path.GetFileName(file.Key) || file.Value == null || !ImageSignatures.Any(s => file.Value.AsSpan().StartsWith(s)))
                    return Answer(false, "Only a PNG, JPEG or GIF file can be uploaded.");
                lock (store)
                {
                    if (!store.SystemsCountries.Any(sc => sc.SystemID == systemId && sc.SyncMenuUID == guid))
                        return Answer(false, "No such image folder.");
                    store.Images.RemoveAll(i => i.Folder == guid && i.FileName == file.Key);
                    store.Images.Add(new StubImage { Folder = guid, FileName = file.Key, Content = file.Value });
                    return Answer(true, file.Key);
                }
            });

            system.MapPost("/Settings/CreateUpdateSetting", async (int systemId, HttpRequest request, StubStore store) =>
            {
                var sent = await StubJson.ReadAsync<Setting>(request);
                if (string.IsNullOrWhiteSpace(sent?.SettingName))
                    return StubJson.Reply(false);
                lock (store)
                {
                    var stored = store.Settings.FirstOrDefault(s => s.SystemId == systemId && s.SettingName == sent.SettingName && s.CountryId == sent.CountryId && s.BranchId == sent.BranchId);
                    if (stored == null)
                    {
                        (sent.SettingID, sent.SystemId) = (StubStore.NextId(store.Settings, s => s.SettingID), systemId);
                        store.Settings.Add(sent);
                    }
                    else
                    {
                        stored.SettingValue = sent.SettingValue;
                    }
                    return StubJson.Reply(true);
                }
            });
        }

        /// <summary>
        /// Adds a template, or replaces the body and subject of the stored one of the same country,
        /// language and type.
        /// </summary>
        private static async Task<IResult> Save(int systemId, HttpRequest request, StubStore store, bool isNew)
        {
            var sent = await StubJson.ReadAsync<MessageTemplates>(request);
            if (string.IsNullOrWhiteSpace(sent?.Body) || !Enum.IsDefined(sent.MessageType))
                return Answer(false, "A template needs a type and a body.");
            lock (store)
            {
                if (store.SystemCountry(systemId, (byte)sent.CountryID) == null || !store.Languages.Any(l => l.LanguageID == sent.LanguageID))
                    return Answer(false, "No such country or language.");
                var stored = store.MessageTemplates.FirstOrDefault(t => t.SystemID == systemId && t.CountryID == sent.CountryID && t.LanguageID == sent.LanguageID && t.MessageType == sent.MessageType);
                if (isNew && stored != null)
                    return Answer(false, $"There is already a {sent.MessageType} template for this country and language.");
                if (!isNew && stored == null)
                    return Answer(false, "No such template.");
                if (isNew)
                    store.MessageTemplates.Add(stored = new MessageTemplates { SystemID = systemId, CountryID = sent.CountryID, LanguageID = sent.LanguageID, MessageType = sent.MessageType });
                (stored.Subject, stored.Body) = (sent.Subject, sent.Body);
                return Answer(true, "");
            }
        }
    }
}
