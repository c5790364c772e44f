// Stand-in for the product's backend REST API: the back office's loyalty, retention and refer-a-friend schemes.
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Enums;
using QuavoBex.Sales.Core.Models;
using static QuavoBex.Sales.Api.Stub.Endpoints.BackOfficeEndpoints;

namespace QuavoBex.Sales.Api.Stub.Endpoints
{
    /// <summary>
    /// Loyalty/GetLoyaltySchemes, GetLoyaltySchemeById?id=, InsertNewLoyaltySceme and
    /// UpdateLoyaltyScheme (the saved scheme; null when it has no name or another scheme has it) and
    /// ArchiveLoyaltyScheme?id=; Retention/GetRetentionSchemeList, GetRetentionSchemeById?id=,
    /// SaveRetentionScheme and UpdateRetentionScheme (false when refused), RetentionSchemeNameExistsCheck?RetentionName=
    /// and CheckRetentionSchemeDays?RetentionDays= (with &amp;RetentionSchemeId= that scheme left out)
    /// and DeleteRetentionSchemeById?id=: a scheme has a name and days no other scheme has, and at
    /// least one of the system's branches and sales channels; ReferFriend/GetReferFriendSchemeBySystem,
    /// GetReferaFriendSchemeByID?schemeID=, SaveReferScheme, EditReferScheme and DeleteReferScheme?id=
    /// (the discount types must be VoucherValueType values).
    /// </summary>
    public static class LoyaltyAdminEndpoints
    {
        public static void MapLoyaltyAdminEndpoints(this RouteGroupBuilder system)
        {
            system.MapGet("/Loyalty/GetLoyaltySchemes", (int systemId, StubStore store) =>
            {
                lock (store)
                {
                    return StubJson.Reply(store.LoyaltySchemes.Where(s => s.SystemID == systemId).OrderBy(s => s.LoyaltySchemeID).ToList());
                }
            });

            system.MapGet("/Loyalty/GetLoyaltySchemeById", (int systemId, int id, StubStore store) =>
            {
                lock (store)
                {
                    var scheme = store.LoyaltySchemes.FirstOrDefault(s => s.SystemID == systemId && s.LoyaltySchemeID == id);
                    return scheme == null ? Results.NotFound() : StubJson.Reply(scheme);
                }
            });

            system.MapPost("/Loyalty/InsertNewLoyaltySceme", async (int systemId, HttpRequest request, StubStore store) => await SaveLoyaltyScheme(systemId, request, store, true));
            system.MapPost("/Loyalty/UpdateLoyaltyScheme", async (int systemId, HttpRequest request, StubStore store) => await SaveLoyaltyScheme(systemId, request, store, false));

            system.MapPost("/Loyalty/ArchiveLoyaltyScheme", (int systemId, int id, StubStore store) =>
            {
                lock (store)
                {
                    var scheme = store.LoyaltySchemes.FirstOrDefault(s => s.SystemID == systemId && s.LoyaltySchemeID == id && s.IsArchived != true);
                    if (scheme != null)
                        scheme.IsArchived = true;
                    return StubJson.Reply(scheme != null);
                }
            });

            MapRetentionEndpoints(system);
            MapReferFriendEndpoints(system);
        }

        private static async Task<IResult> SaveLoyaltyScheme(int systemId, HttpRequest request, StubStore store, bool isNew)
        {
            var sent = await StubJson.ReadAsync<LoyaltyScheme>(request);
            lock (store)
            {
                var index = store.LoyaltySchemes.FindIndex(s => s.SystemID == systemId && s.LoyaltySchemeID == sent?.LoyaltySchemeID);
                if (sent == null || isNew == (index >= 0) || string.IsNullOrWhiteSpace(sent.Name)
                    || store.LoyaltySchemes.Any(s => s.SystemID == systemId && s.LoyaltySchemeID != sent.LoyaltySchemeID && string.Equals(s.Name, sent.Name.Trim(), StringComparison.OrdinalIgnoreCase)))
                    return StubJson.Reply(null);
                (sent.SystemID, sent.Name) = (systemId, sent.Name.Trim());
                if (isNew)
                {
                    (sent.LoyaltySchemeID, sent.IsArchived) = (StubStore.NextId(store.LoyaltySchemes, s => s.LoyaltySchemeID), false);
                    store.LoyaltySchemes.Add(sent);
                }
                else
                {
                    store.LoyaltySchemes[index] = sent;
                }
                return StubJson.Reply(sent);
            }
        }

        private static void MapRetentionEndpoints(RouteGroupBuilder system)
        {
            system.MapGet("/Retention/GetRetentionSchemeList", (int systemId, StubStore store) =>
            {
                lock (store)
                {
                    return StubJson.Reply(RetentionSchemes(store, systemId).Select(r => r.RetentionScheme).OrderBy(s => s.RetentionDays).ToList());
                }
            });

            system.MapGet("/Retention/GetRetentionSchemeById", (int systemId, int id, StubStore store) =>
            {
                lock (store)
                {
                    var stored = RetentionSchemes(store, systemId).FirstOrDefault(r => r.RetentionScheme.RetentionSchemeID == id);
                    return stored == null ? Results.NotFound() : StubJson.Reply(stored);
                }
            });

            system.MapGet("/Retention/RetentionSchemeNameExistsCheck", (int systemId, string retentionName, int? retentionSchemeId, StubStore store) =>
            {
                lock (store)
                {
                    return StubJson.Reply(RetentionSchemes(store, systemId).Any(r => r.RetentionScheme.RetentionSchemeID != retentionSchemeId && string.Equals(r.RetentionScheme.RetentionName, retentionName?.Trim(), StringComparison.OrdinalIgnoreCase)));
                }
            });

            system.MapGet("/Retention/CheckRetentionSchemeDays", (int systemId, int retentionDays, int? retentionSchemeId, StubStore store) =>
            {
                lock (store)
                {
                    return StubJson.Reply(RetentionSchemes(store, systemId).Any(r => r.RetentionScheme.RetentionSchemeID != retentionSchemeId && r.RetentionScheme.RetentionDays == retentionDays));
                }
            });

            system.MapPost("/Retention/SaveRetentionScheme", async (int systemId, HttpRequest request, StubStore store) => await SaveRetentionScheme(systemId, request, store, true));
            system.MapPost("/Retention/UpdateRetentionScheme", async (int systemId, HttpRequest request, StubStore store) => await SaveRetentionScheme(systemId, request, store, false));

            system.MapDelete("/Retention/DeleteRetentionSchemeById", (int systemId, int id, StubStore store) =>
            {
                lock (store)
                {
                    return StubJson.Reply(store.RetentionSchemes.RemoveAll(r => r.RetentionScheme.SystemID == systemId && r.RetentionScheme.RetentionSchemeID == id) > 0);
                }
            });
        }

        private static async Task<IResult> SaveRetentionScheme(int systemId, HttpRequest request, StubStore store, bool isNew)
        {
            var sent = await StubJson.ReadAsync<AddEditRetentionDto>(request);
            var scheme = sent?.RetentionScheme;
            lock (store)
            {
                var schemes = RetentionSchemes(store, systemId).ToList();
                var index = store.RetentionSchemes.FindIndex(r => r.RetentionScheme.SystemID == systemId && r.RetentionScheme.RetentionSchemeID == scheme?.RetentionSchemeID);
                if (scheme == null || isNew == (index >= 0) || string.IsNullOrWhiteSpace(scheme.RetentionName) || !(scheme.RetentionDays > 0)
                    || schemes.Any(r => r.RetentionScheme.RetentionSchemeID != scheme.RetentionSchemeID && (r.RetentionScheme.RetentionDays == scheme.RetentionDays || string.Equals(r.RetentionScheme.RetentionName, scheme.RetentionName.Trim(), StringComparison.OrdinalIgnoreCase)))
                    || sent.BranchesIds?.Any() != true || sent.BranchesIds.Any(id => !BranchAdminEndpoints.Branches(store, systemId).Any(b => b.BranchID == id))
                    || sent.SalesChannels?.Any() != true || sent.SalesChannels.Any(id => !store.SalesChannels.Any(c => c.SystemID == systemId && c.SalesChannelID == id)))
                    return StubJson.Reply(false);
                (scheme.SystemID, scheme.RetentionName) = (systemId, scheme.RetentionName.Trim());
                if (isNew)
                {
                    scheme.RetentionSchemeID = StubStore.NextId(store.RetentionSchemes, r => r.RetentionScheme.RetentionSchemeID);
                    store.RetentionSchemes.Add(sent);
                }
                else
                {
                    store.RetentionSchemes[index] = sent;
                }
                return StubJson.Reply(true);
            }
        }

        private static IEnumerable<AddEditRetentionDto> RetentionSchemes(StubStore store, int systemId)
        {
            return store.RetentionSchemes.Where(r => r.RetentionScheme.SystemID == systemId);
        }

        private static void MapReferFriendEndpoints(RouteGroupBuilder system)
        {
            system.MapGet("/ReferFriend/GetReferFriendSchemeBySystem", (int systemId, StubStore store) =>
            {
                lock (store)
                {
                    return StubJson.Reply(store.ReferFriendSchemes.Where(s => s.SystemID == systemId).OrderBy(s => s.ReferaFriendSchemeID).ToList());
                }
            });

            system.MapGet("/ReferFriend/GetReferaFriendSchemeByID", (int systemId, int schemeID, StubStore store) =>
            {
                lock (store)
                {
                    var scheme = store.ReferFriendSchemes.FirstOrDefault(s => s.SystemID == systemId && s.ReferaFriendSchemeID == schemeID);
                    return scheme == null ? Results.NotFound() : StubJson.Reply(scheme);
                }
            });

            system.MapPost("/ReferFriend/SaveReferScheme", async (int systemId, HttpRequest request, StubStore store) => await SaveReferScheme(systemId, request, store, true));
            system.MapPost("/ReferFriend/EditReferScheme", async (int systemId, HttpRequest request, StubStore store) => await SaveReferScheme(systemId, request, store, false));

            system.MapDelete("/ReferFriend/DeleteReferScheme", (int systemId, int id, StubStore store) =>
            {
                lock (store)
                {
                    return store.ReferFriendSchemes.RemoveAll(s => s.SystemID == systemId && s.ReferaFriendSchemeID == id) == 0 ? Results.NotFound() : Results.Ok();
                }
            });
        }

        private static async Task<IResult> SaveReferScheme(int systemId, HttpRequest request, StubStore store, bool isNew)
        {
            var sent = await StubJson.ReadAsync<StubReferScheme>(request);
            if (sent == null || !Enum.IsDefined((VoucherValueType)sent.ReferrerDiscType) || !Enum.IsDefined((VoucherValueType)sent.ReferredDiscType))
                return Refuse("The discount types must be Percentage, FixedAmount or Product.");
            lock (store)
            {
                var index = store.ReferFriendSchemes.FindIndex(s => s.SystemID == systemId && s.ReferaFriendSchemeID == sent.ReferaFriendSchemeID);
                if (!isNew && index < 0)
                    return Results.NotFound();
                sent.SystemID = systemId;
                if (isNew)
                {
                    sent.ReferaFriendSchemeID = StubStore.NextId(store.ReferFriendSchemes, s => s.ReferaFriendSchemeID);
                    store.ReferFriendSchemes.Add(sent);
                }
                else
                {
                    store.ReferFriendSchemes[index] = sent;
                }
                return StubJson.Reply(sent);
            }
        }
    }
}
