// Stand-in for the product's backend REST API: campaigns with their filters and messages, and push notifications to customers.
using AutoMapper;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Models;
using static QuavoBex.Sales.Api.Stub.Endpoints.BackOfficeEndpoints;

namespace QuavoBex.Sales.Api.Stub.Endpoints
{
    /// <summary>
    /// Campaigns/Campaigns, GetCampaign?id=, PostCampaign and UpdateCampaign (the saved campaign;
    /// refused without a country of the system, a filter, a message, or an end after its start),
    /// DeleteCampaign?id= and GetCampaignCustomer?id= (the customers of its country that match all
    /// its filters); Notifications/SendNotification (recorded as each customer's notification, or
    /// on each anonymous device, and counted).
    /// </summary>
    public static class CampaignEndpoints
    {
        public static void MapCampaignEndpoints(this RouteGroupBuilder system)
        {
            system.MapGet("/Campaigns/Campaigns", (int systemId, StubStore store) =>
            {
                lock (store)
                {
                    return StubJson.Reply(store.Campaigns.Where(c => c.SystemID == systemId).OrderBy(c => c.CampaignID).ToList());
                }
            });

            system.MapGet("/Campaigns/GetCampaign", (int systemId, int id, StubStore store) =>
            {
                lock (store)
                {
                    var campaign = Find(store, systemId, id);
                    return campaign == null ? Results.NotFound() : StubJson.Reply(campaign);
                }
            });

            system.MapPost("/Campaigns/PostCampaign", async (int systemId, HttpRequest request, StubStore store) => await Save(systemId, request, store, true));
            system.MapPost("/Campaigns/UpdateCampaign", async (int systemId, HttpRequest request, StubStore store) => await Save(systemId, request, store, false));

            system.MapDelete("/Campaigns/DeleteCampaign", (int systemId, int id, StubStore store) =>
            {
                lock (store)
                {
                    return store.Campaigns.RemoveAll(c => c.SystemID == systemId && c.CampaignID == id) == 0 ? Results.NotFound() : Results.Ok();
                }
            });

            system.MapGet("/Campaigns/GetCampaignCustomer", (int systemId, int id, StubStore store, IMapper mapper) =>
            {
                lock (store)
                {
                    var campaign = Find(store, systemId, id);
                    return campaign == null ? Results.NotFound() : StubJson.Reply(CustomerAdminEndpoints.Customers(store, mapper, systemId, campaign.CountryID, campaign.CampaignFilters));
                }
            });

            system.MapPost("/Notifications/SendNotification", async (int systemId, HttpRequest request, StubStore store) =>
            {
                var sent = await StubJson.ReadAsync<NotificationDto>(request);
                if (string.IsNullOrWhiteSpace(sent?.NotificationTitle) || string.IsNullOrWhiteSpace(sent.NotificationBody))
                    return StubJson.Reply(new NotificationRequestResponse { ErrorMessage = "A notification needs a title and a body." });
                lock (store)
                {
                    var customerIds = sent.IsAllCustomerSelected
                        ? store.Customers.Where(c => c.SystemID == systemId && c.CountryID == sent.CountryID && c.IsDeleted != true).Select(c => c.CustomerID).ToList()
                        : sent.CustomerIDs?.Distinct().ToList() ?? new List<int>();
                    var response = new NotificationRequestResponse();
                    foreach (var customerId in customerIds)
                    {
                        if (store.FindCustomer(systemId, customerId) == null)
                        {
                            response.FailureCount++;
                            continue;
                        }
                        store.Notify(systemId, customerId, sent.NotificationTitle, sent.NotificationBody);
                        response.SuccessCount++;
                    }
                    if (sent.SendToAnonymousCustomers)
                    {
                        foreach (var device in store.AnonymousDevices.Where(d => d.SystemID == systemId && d.CountryID == sent.CountryID))
                        {
                            device.Notifications.Add(sent.NotificationTitle);
                            response.SuccessCount++;
                        }
                    }
                    return StubJson.Reply(response);
                }
            });
        }

        private static Campaign Find(StubStore store, int systemId, int id)
        {
            return store.Campaigns.FirstOrDefault(c => c.SystemID == systemId && c.CampaignID == id);
        }

        /// <summary>
        /// Adds a campaign, or replaces a stored one, with ids for it and its filters and messages.
        /// </summary>
        private static async Task<IResult> Save(int systemId, HttpRequest request, StubStore store, bool isNew)
        {
            var sent = await StubJson.ReadAsync<Campaign>(request);
            lock (store)
            {
                if (sent == null || store.SystemCountry(systemId, sent.CountryID) == null)
                    return Refuse("A campaign needs a country of the system.");
                if (!(sent.CampaignFilters?.Count > 0) || !(sent.CampaignMessages?.Count > 0))
                    return Refuse("A campaign needs at least one filter and one message.");
                if (sent.CampaignMessages.Any(m => string.IsNullOrWhiteSpace(m.Subject) || string.IsNullOrWhiteSpace(m.Body)))
                    return Refuse("Each message needs a subject and a body.");
                if (sent.EndDate <= sent.StartDate)
                    return Refuse("A campaign must end after it starts.");
                var index = store.Campaigns.FindIndex(c => c.SystemID == systemId && c.CampaignID == sent.CampaignID);
                if (isNew == (index >= 0))
                    return isNew ? Refuse("The campaign is already stored.") : Results.NotFound();
                sent.SystemID = systemId;
                if (isNew)
                    sent.CampaignID = StubStore.NextId(store.Campaigns, c => c.CampaignID);
                var filterId = StubStore.NextId(store.Campaigns.SelectMany(c => c.CampaignFilters), f => f.CampaignFilterID);
                foreach (var filter in sent.CampaignFilters)
                {
                    filter.CampaignID = sent.CampaignID;
                    filter.SystemID = systemId;
                    filter.Campaign = null;
                    if (filter.CampaignFilterID == 0)
                        filter.CampaignFilterID = filterId++;
                }
                var messageId = StubStore.NextId(store.Campaigns.SelectMany(c => c.CampaignMessages), m => m.CampaignMessageID);
                foreach (var message in sent.CampaignMessages)
                {
                    message.CampaignID = sent.CampaignID;
                    message.SystemID = systemId;
                    message.Campaign = null;
                    if (message.CampaignMessageID == 0)
                        message.CampaignMessageID = messageId++;
                }
                if (isNew)
                    store.Campaigns.Add(sent);
                else
                    store.Campaigns[index] = sent;
                return StubJson.Reply(sent);
            }
        }
    }
}
