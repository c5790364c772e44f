// Stand-in for the product's backend REST API: the back office's branches, their opening times and settings, their links and their Airship integration.
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Enums;
using QuavoBex.Sales.Core.Models;
using static QuavoBex.Sales.Api.Stub.Endpoints.BackOfficeEndpoints;

namespace QuavoBex.Sales.Api.Stub.Endpoints
{
    /// <summary>
    /// Branches/GetBranchNamesBySystemId, BranchNamesByCountry?selectedCountryID=,
    /// GetBranchesOpeningsTime, GetBrancheOpeningsTimeByBranchId?branchId=, UpdateBranchOpeningTime
    /// and GetDecodedBranch?ourText= (404 for a text this backend did not give out);
    /// BranchLinks/BranchLinksByBranch?selectedBranchID=, GetBranchLink?id=, PostBranchLink,
    /// UpdateBranchLink (its addresses must be absolute) and DeleteBranchLink?id=;
    /// Integration/GetIntegrationDataBySystemID, AddNewIntegrationData (the new id, 0 when refused),
    /// UpdateIntegrationData (null when refused), GetAirShipUnits (of the system's Airship account)
    /// and AddEditBranchUnitLinking (unit -1 removes a branch's link).
    /// </summary>
    public static class BranchAdminEndpoints
    {
        public static void MapBranchAdminEndpoints(this RouteGroupBuilder system)
        {
            system.MapGet("/Branches/GetBranchNamesBySystemId", (int systemId, StubStore store) =>
            {
                lock (store)
                {
                    return StubJson.Reply(Branches(store, systemId).OrderBy(b => b.Name).ToList());
                }
            });

            system.MapGet("/Branches/BranchNamesByCountry", (int systemId, byte selectedCountryID, StubStore store) =>
            {
                lock (store)
                {
                    return StubJson.Reply(Branches(store, systemId).Where(b => b.CountryID == selectedCountryID).OrderBy(b => b.Position).ToList());
                }
            });

            system.MapGet("/Branches/GetBranchesOpeningsTime", (int systemId, StubStore store) =>
            {
                lock (store)
                {
                    return StubJson.Reply(Branches(store, systemId).OrderBy(b => b.Position).Select(b => OpeningTime(store, b)).ToList());
                }
            });

            system.MapGet("/Branches/GetBrancheOpeningsTimeByBranchId", (int systemId, int branchId, StubStore store) =>
            {
                lock (store)
                {
                    var branch = Branches(store, systemId).FirstOrDefault(b => b.BranchID == branchId);
                    if (branch == null)
                        return Results.NotFound();
                    var dto = OpeningTime(store, branch);
                    dto.LoyaltySchemes = store.LoyaltySchemes.Where(s => s.SystemID == systemId && s.IsArchived != true).Select(s => new LoyaltySchemeList { LoyaltySchemeID = s.LoyaltySchemeID, Name = s.Name }).ToList();
                    dto.PaymentAccounts = store.PaymentGatewayAccounts.Where(a => a.SystemID == systemId && !a.IsArchived).ToList();
                    return StubJson.Reply(dto);
                }
            });

            system.MapPost("/Branches/UpdateBranchOpeningTime", async (int systemId, HttpRequest request, StubStore store) =>
            {
                var sent = await StubJson.ReadAsync<BranchOpeningTimeDto>(request);
                lock (store)
                {
                    var branch = Branches(store, systemId).FirstOrDefault(b => b.BranchID == sent?.BrachID);
                    if (branch == null)
                        return Results.NotFound();
                    if (string.IsNullOrWhiteSpace(sent.Name))
                        return Refuse("A branch needs a name.");
                    if (sent.IsHeadquaters && Branches(store, systemId).Any(b => b.IsHeadquaters && b != branch))
                        return Refuse("Another branch is the head office.");
                    if (sent.PaymentGatewayAccountID != null && !store.PaymentGatewayAccounts.Any(a => a.SystemID == systemId && a.PaymentGatewayAccountID == sent.PaymentGatewayAccountID && !a.IsArchived))
                        return Refuse("No such payment gateway account.");
                    if (sent.LoyaltySchemeID != null && !store.LoyaltySchemes.Any(s => s.SystemID == systemId && s.LoyaltySchemeID == sent.LoyaltySchemeID))
                        return Refuse("No such loyalty scheme.");
                    branch.Name = sent.Name.Trim();
                    branch.OpeningTimes = sent.OpeningTimes;
                    branch.IsHeadquaters = sent.IsHeadquaters;
                    branch.Inactive = sent.Inactive;
                    branch.StripeDestinationID = sent.StripeDestinationID;
                    branch.PaymentGatewayAccountID = sent.PaymentGatewayAccountID;
                    branch.LoyaltySchemeID = sent.LoyaltySchemeID;
                    branch.RemoveServiceCode = sent.RemoveServiceCode;
                    return Results.Ok();
                }
            });

            system.MapGet("/Branches/GetDecodedBranch", (string ourText, StubStore store) =>
            {
                var branchId = store.DecodeBranch(ourText);
                return branchId == null ? Results.NotFound() : StubJson.Reply(branchId.ToString());
            });

            MapBranchLinkEndpoints(system);
            MapIntegrationEndpoints(system);
        }

        private static void MapBranchLinkEndpoints(RouteGroupBuilder system)
        {
            system.MapGet("/BranchLinks/BranchLinksByBranch", (int systemId, int selectedBranchID, StubStore store) =>
            {
                lock (store)
                {
                    return StubJson.Reply(store.BranchLinks.Where(l => l.SystemID == systemId && l.BranchID == selectedBranchID).ToList());
                }
            });

            system.MapGet("/BranchLinks/GetBranchLink", (int systemId, int id, StubStore store) =>
            {
                lock (store)
                {
                    var link = store.BranchLinks.FirstOrDefault(l => l.SystemID == systemId && l.BranchLinkID == id);
                    return link == null ? Results.NotFound() : StubJson.Reply(link);
                }
            });

            system.MapPost("/BranchLinks/PostBranchLink", async (int systemId, HttpRequest request, StubStore store) => await SaveBranchLink(systemId, request, store, true));
            system.MapPost("/BranchLinks/UpdateBranchLink", async (int systemId, HttpRequest request, StubStore store) => await SaveBranchLink(systemId, request, store, false));

            system.MapDelete("/BranchLinks/DeleteBranchLink", (int systemId, int id, StubStore store) =>
            {
                lock (store)
                {
                    return store.BranchLinks.RemoveAll(l => l.SystemID == systemId && l.BranchLinkID == id) == 0 ? Results.NotFound() : Results.Ok();
                }
            });
        }

        /// <summary>
        /// Adds a link to a branch of the system, or replaces a stored one; the web address is
        /// required, and it and the deep links must be absolute addresses.
        /// </summary>
        private static async Task<IResult> SaveBranchLink(int systemId, HttpRequest request, StubStore store, bool isNew)
        {
            var sent = await StubJson.ReadAsync<BranchLink>(request);
            if (sent == null)
                return Results.BadRequest();
            var addresses = new[] { sent.Url, sent.AndroidDeepUrl, sent.IOSDeepUrl };
            if (string.IsNullOrWhiteSpace(sent.Url) || addresses.Any(a => !string.IsNullOrEmpty(a) && !Uri.IsWellFormedUriString(a, UriKind.Absolute)))
                return Refuse("A link needs an absolute web address, and its deep links must be absolute too.");
            lock (store)
            {
                var branch = Branches(store, systemId).FirstOrDefault(b => b.BranchID == sent.BranchID);
                if (branch == null)
                    return Refuse("No such branch.");
                var index = store.BranchLinks.FindIndex(l => l.SystemID == systemId && l.BranchLinkID == sent.BranchLinkID);
                if (isNew == (index >= 0))
                    return isNew ? Refuse("The link is already stored.") : Results.NotFound();
                sent.SystemID = systemId;
                sent.CountryID = branch.CountryID;
                sent.Branch = null;
                if (isNew)
                {
                    sent.BranchLinkID = StubStore.NextId(store.BranchLinks, l => l.BranchLinkID);
                    store.BranchLinks.Add(sent);
                }
                else
                {
                    store.BranchLinks[index] = sent;
                }
                return StubJson.Reply(sent);
            }
        }

        private static void MapIntegrationEndpoints(RouteGroupBuilder system)
        {
            system.MapGet("/Integration/GetIntegrationDataBySystemID", (int systemId, StubStore store) =>
            {
                lock (store)
                {
                    return StubJson.Reply(store.Integrations.Where(i => i.SystemID == systemId).Select(i => WithLinks(store, i)).ToList());
                }
            });

            system.MapPost("/Integration/AddNewIntegrationData", async (int systemId, HttpRequest request, StubStore store) =>
            {
                var sent = await StubJson.ReadAsync<IntegrationData>(request);
                lock (store)
                {
                    // A system has one integration of each type.
                    if (!IsValid(sent) || store.Integrations.Any(i => i.SystemID == systemId && i.IntegrationTypeID == sent.IntegrationTypeID))
                        return StubJson.Reply(0);
                    sent.SystemID = systemId;
                    sent.IntegrationDataID = StubStore.NextId(store.Integrations, i => i.IntegrationDataID);
                    sent.BranchUnitLinks = new List<IntegrationBranchUnitLinking>();
                    store.Integrations.Add(sent);
                    return StubJson.Reply(sent.IntegrationDataID);
                }
            });

            system.MapPost("/Integration/UpdateIntegrationData", async (int systemId, HttpRequest request, StubStore store) =>
            {
                var sent = await StubJson.ReadAsync<IntegrationData>(request);
                lock (store)
                {
                    var stored = store.Integrations.FirstOrDefault(i => i.SystemID == systemId && i.IntegrationDataID == sent?.IntegrationDataID);
                    if (stored == null || !IsValid(sent))
                        return StubJson.Reply(null);
                    stored.AccountID = sent.AccountID;
                    stored.DefaultUnitID = sent.DefaultUnitID;
                    stored.GroupName = sent.GroupName;
                    stored.Token = sent.Token;
                    return StubJson.Reply(WithLinks(store, stored));
                }
            });

            system.MapGet("/Integration/GetAirShipUnits", (int systemId, StubStore store) =>
            {
                lock (store)
                {
                    var airship = store.Integrations.FirstOrDefault(i => i.SystemID == systemId && i.IntegrationTypeID == (int)IntegrationTypesEnum.Airship);
                    if (airship == null)
                        return Results.NotFound();
                    return StubJson.Reply(store.AirshipUnits.Where(u => u.AccountID == airship.AccountID).Select(u => new UnitDataItem { id = u.id, name = u.name, is_root = u.is_root }).ToList());
                }
            });

            system.MapPost("/Integration/AddEditBranchUnitLinking", async (int systemId, HttpRequest request, StubStore store) =>
            {
                var links = await StubJson.ReadAsync<List<IntegrationBranchUnitLinking>>(request);
                lock (store)
                {
                    var integrations = links?.Select(l => store.Integrations.FirstOrDefault(i => i.SystemID == systemId && i.IntegrationDataID == l.IntegrationDataID)).ToList();
                    if (integrations == null || integrations.Any(i => i == null) || links.Any(l => !Branches(store, systemId).Any(b => b.BranchID == l.BranchID)))
                        return StubJson.Reply(false);
                    if (links.Zip(integrations).Any(p => p.First.UnitID != -1 && !store.AirshipUnits.Any(u => u.AccountID == p.Second.AccountID && u.id == p.First.UnitID)))
                        return StubJson.Reply(false);
                    foreach (var link in links)
                    {
                        // A branch has one link per integration.
                        store.IntegrationBranchUnitLinks.RemoveAll(l => l.IntegrationDataID == link.IntegrationDataID && l.BranchID == link.BranchID);
                        if (link.UnitID == -1)
                            continue;
                        link.LinkID = StubStore.NextId(store.IntegrationBranchUnitLinks, l => l.LinkID);
                        store.IntegrationBranchUnitLinks.Add(new IntegrationBranchUnitLinking { LinkID = link.LinkID, BranchID = link.BranchID, UnitID = link.UnitID, IntegrationDataID = link.IntegrationDataID, IntegrationTypeID = link.IntegrationTypeID });
                    }
                    return StubJson.Reply(true);
                }
            });
        }

        /// <summary>
        /// The system's branches.
        /// </summary>
        internal static IEnumerable<Branch> Branches(StubStore store, int systemId)
        {
            return store.Branches.Where(b => b.SystemID == systemId);
        }

        private static BranchOpeningTimeDto OpeningTime(StubStore store, Branch branch)
        {
            var address = store.Addresses.FirstOrDefault(a => a.AddressID == branch.AddressID);
            return new BranchOpeningTimeDto
            {
                SystemId = branch.SystemID,
                BrachID = branch.BranchID,
                Name = branch.Name,
                OpeningTimes = branch.OpeningTimes,
                IsHeadquaters = branch.IsHeadquaters,
                IsBranchesGotHeadQuaters = Branches(store, branch.SystemID).Any(b => b.IsHeadquaters),
                CountryName = store.Countries.FirstOrDefault(c => c.CountryID == branch.CountryID)?.Name,
                Address = address == null ? null : string.Join(", ", new[] { address.Line1, address.Line2, address.TownCity, address.Postcode }.Where(p => !string.IsNullOrWhiteSpace(p))),
                Inactive = branch.Inactive,
                StripeDestinationID = branch.StripeDestinationID,
                PaymentGatewayAccountID = branch.PaymentGatewayAccountID,
                LoyaltySchemeID = branch.LoyaltySchemeID,
                RemoveServiceCode = branch.RemoveServiceCode
            };
        }

        /// <summary>
        /// Airship needs a group, a token, an account and a default unit.
        /// </summary>
        private static bool IsValid(IntegrationData data)
        {
            return data != null && !string.IsNullOrWhiteSpace(data.GroupName) && !string.IsNullOrWhiteSpace(data.Token) && data.AccountID > 0 && data.DefaultUnitID > 0;
        }

        /// <summary>
        /// A copy of the integration with its branch-to-unit links, each with its unit's name.
        /// </summary>
        private static IntegrationData WithLinks(StubStore store, IntegrationData stored)
        {
            var reply = StubJson.Clone(stored);
            reply.BranchUnitLinks = store.IntegrationBranchUnitLinks.Where(l => l.IntegrationDataID == stored.IntegrationDataID).Select(l =>
            {
                var link = StubJson.Clone(l);
                link.UnitName = store.AirshipUnits.FirstOrDefault(u => u.AccountID == stored.AccountID && u.id == l.UnitID)?.name;
                return link;
            }).ToList();
            return reply;
        }
    }
}
