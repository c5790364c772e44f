/*
 * Backs the form for creating or editing a marketing campaign together with its filters and
 * messages. InitCode loads the campaign by id or builds a new enabled one for the global SystemID,
 * wraps it in an EditContext and loads the countries. The page edits Campaign directly through the
 * add and remove methods and the cached enum lookups. Submit checks the campaign in stages and
 * then posts a new campaign or updates a stored one. The SendToAnonymousCustomers flag is kept
 * outside the filter list and is folded into it on each submit.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.Client.Common.Services;

namespace QuavoBex.Sales.Web.Client.Common.ViewModels
{
    public class CampaignAddEditViewModel : BaseViewModel<int>
    {
        public EditContext EditContext;
        private readonly IWebConfigurationDataService _webConfigurationDataService;
        private readonly Globals _globals;
        /// <summary>
        /// The four dictionaries below start null. Each is filled by its Get method on first use
        /// and reused after that.
        /// </summary>
        private Dictionary<CampaignRecurrenceType, string> _recurringTypes;
        private Dictionary<CampaignFilterType, string> _campaignFilterTypes;
        private Dictionary<CampaignFilterComparitor, string> _campaignFilterComparators;
        private Dictionary<CampaignMessageType, string> _campaignMessageTypes;



        public CampaignAddEditViewModel(
          INavService navService,
          IDialogService dialogService,
          ILoggingApiService loggingApiService,
          IConfigurationDataService configurationDataService,
          ILocalStorageService localStorageService, Globals globals) :

        base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            // The cast throws InvalidCastException if the injected service does not also implement
            // IWebConfigurationDataService.
            _webConfigurationDataService = (IWebConfigurationDataService)configurationDataService;
            _globals = globals;
        }

        public DateTime startMinDate { get; set; }
        public string endMinDate { get; set; }

        public List<Country> Countries { get; private set; }
        public Campaign Campaign { get; set; }

        public bool wrongChoose { get; set; }
        public bool SendToAnonymousCustomers { get; set; }
        public ObservableCollection<String> InvalidFields { get; set; }
        /// <summary>
        /// Holds every CampaignFilterType except SendtoAnonymousCustomers, which is set through the
        /// SendToAnonymousCustomers flag instead.
        /// </summary>
        public List<CampaignFilterType> updateCampaignFilterType { get; set; }


        protected override async Task InitCode(int id = 0)
        {
            // startMinDate is kept as a DateTime, while endMinDate is text in yyyy-MM-dd form for
            // the day after now.
            startMinDate = DateTime.Now;
            endMinDate = (DateTime.Now.AddDays(1)).ToString("yyyy-MM-dd");
            updateCampaignFilterType = ((CampaignFilterType[])Enum.GetValues(typeof(CampaignFilterType))).ToList();
            updateCampaignFilterType.Remove(CampaignFilterType.SendtoAnonymousCustomers);
            // A positive id loads a stored campaign. An id of 0, the default, or below builds a
            // new one.
            if (id > 0)
            {
                Campaign = await _webConfigurationDataService.GetCampaign(id);
                // The flag starts ticked when the stored campaign already has the anonymous filter.
                SendToAnonymousCustomers = Campaign?.CampaignFilters?.Any(x => x.FilterType == CampaignFilterType.SendtoAnonymousCustomers) == true;
            }
            else
            {
                // A new campaign starts enabled and runs from now until the same time tomorrow, so
                // it already passes the date check in Submit.
                Campaign = new Campaign
                {
                    SystemID = _globals.SystemID,
                    Enabled = true,
                    StartDate = DateTime.Now,
                    AutoTriggerTime = DateTime.Now,
                    EndDate = DateTime.Now.AddDays(1)
                };
            }

            EditContext = new EditContext(Campaign);
            // Countries are loaded on both paths, after EditContext has been set.
            Countries = await _webConfigurationDataService.SystenCountries();
        }

        /// <summary>
        /// Submits a campaign model
        /// </summary>
        /// <returns></returns>
        public async Task Submit()
        {
            IsBusy = true;

            bool isValid = true;
            // A new collection is made on each call, so messages from an earlier submit do not
            // carry over.
            InvalidFields = new ObservableCollection<string>();

            // A CountryID of 0, the byte default, counts as no country chosen.
            if (Campaign.CountryID == 0)
            {
                isValid = false;
                InvalidFields.Add("Country");
            }

            // The anonymous filter is added at most once, so pressing submit again after a failed
            // check does not add duplicates of it; with the flag unticked it is taken out again.
            if (SendToAnonymousCustomers)
            {
                if (Campaign.CampaignFilters == null)
                {
                    Campaign.CampaignFilters = new List<CampaignFilter> 
                    { new CampaignFilter
                    { SystemID=_globals.SystemID,
                        FilterType=CampaignFilterType.SendtoAnonymousCustomers } 
                    };
                }
                else if (!Campaign.CampaignFilters.Any(x => x.FilterType == CampaignFilterType.SendtoAnonymousCustomers))
                    Campaign.CampaignFilters.Add(new CampaignFilter { SystemID = _globals.SystemID, FilterType = CampaignFilterType.SendtoAnonymousCustomers });
            }
            else
                Campaign.CampaignFilters?.RemoveAll(x => x.FilterType == CampaignFilterType.SendtoAnonymousCustomers);

            // Each later stage runs only while everything before it has passed, so a missing
            // country hides filter and message problems until it is fixed. The anonymous filter
            // has already been added or removed above, so it counts toward the filter rules here.
            if (isValid)
            {
                if (Campaign.CampaignFilters == null || Campaign.CampaignFilters.Count == 0)
                {
                    isValid = false;
                    InvalidFields.Add("At least 1 filter");
                }
                else if (Campaign.CampaignFilters?.Count > 0)
                {
                    foreach (var filter in Campaign.CampaignFilters)
                    {
                        // Each listed type must carry a value in the field that matches it. Types
                        // with no case here, such as SendtoAnonymousCustomers, need no value. Each
                        // failing filter adds its own entry; for example, an Age filter with no
                        // FilterValueInt adds "Age filter value".
                        switch (filter.FilterType)
                        {
                            case CampaignFilterType.Age:
                                if (filter.FilterValueInt == null)
                                {
                                    isValid = false;
                                    InvalidFields.Add($"{filter.FilterType} filter value");
                                }
                                break;
                            case CampaignFilterType.Birthday:
                                if (filter.FilterValueDate == null)
                                {
                                    isValid = false;
                                    InvalidFields.Add($"{filter.FilterType} filter value");
                                }
                                break;
                            case CampaignFilterType.BonusBalance:
                            case CampaignFilterType.TotalSpend:
                                if (filter.FilterValueDeciaml == null)
                                {
                                    isValid = false;
                                    InvalidFields.Add($"{filter.FilterType} filter value");
                                }
                                break;
                            case CampaignFilterType.BonusSchemeMembership:
                                if (filter.BooleanFilterValue == null)
                                {
                                    isValid = false;
                                    InvalidFields.Add($"{filter.FilterType} filter value");
                                }
                                break;
                            case CampaignFilterType.Gender:
                            case CampaignFilterType.Location:
                            case CampaignFilterType.Wallet:
                                if (string.IsNullOrWhiteSpace(filter.FilterValueString))
                                {
                                    isValid = false;
                                    InvalidFields.Add($"{filter.FilterType} filter value");
                                }
                                break;
                        }
                    }

                    // Two filters of the same type fail even when both have values. For example,
                    // two Gender filters group to a count of 2, which is more than 1.
                    if (Campaign.CampaignFilters.GroupBy(x => x.FilterType).Any(g => g.Count() > 1))
                    {
                        isValid = false;
                        InvalidFields.Add("It is not allow to duplicate filter type");
                    }
                }
            }
      

            if (isValid)
            {
                if (Campaign.CampaignMessages == null || Campaign.CampaignMessages.Count == 0)
                {
                    isValid = false;
                    InvalidFields.Add("At least 1 message");
                }
                else
                {
                    // The loop stops at the first message that lacks a subject or a body. So at
                    // most one message entry is reported, even when several messages are
                    // incomplete.
                    foreach (var campaignMessage in Campaign.CampaignMessages)
                    {
                        if (string.IsNullOrEmpty(campaignMessage.Subject))
                        {
                            isValid = false;
                            InvalidFields.Add("Message subject");
                            break;
                        }

                        if (string.IsNullOrEmpty(campaignMessage.Body))
                        {
                            isValid = false;
                            InvalidFields.Add("Message body");
                            break;
                        }
                    }
                }
            }

            if (isValid)
            {
                // Equal start and end times also fail, because the end must be strictly later than
                // the start.
                if (Campaign.StartDate >= Campaign.EndDate)
                {
                    isValid = false;
                    InvalidFields.Add("End Date should be greater than Start Date");
                }
            }

            if (isValid)
            {
                try
                {
                    // A positive CampaignID means the campaign is already stored. Campaign is
                    // replaced by the object the service returns, and the page works with that
                    // object from then on.
                    if (Campaign.CampaignID > 0)
                    {
                        Campaign = await _webConfigurationDataService.UpdateCampaign(Campaign);
                    }
                    else
                    {
                        Campaign = await _webConfigurationDataService.PostCampaign(Campaign);
                    }
                }
                finally
                {
                    // An exception from the service still clears IsBusy before it reaches the caller.
                    IsBusy = false;
                }
            }

            // This line runs on every path, including when validation failed and nothing was sent.
            IsBusy = false;
        }

        /// <summary>
        /// Gets CampaignRecurrenceType list
        /// </summary>
        /// <returns></returns>
        public Dictionary<CampaignRecurrenceType, string> GetRecurringTypes()
        {
            // The dictionary is built once from every CampaignRecurrenceType value, with each
            // value mapped to its enum name, and is kept in the field for later calls.
            if (_recurringTypes != null)
            {
                return _recurringTypes;
            }

            return _recurringTypes = Enum.GetValues(typeof(CampaignRecurrenceType))
                                      .Cast<CampaignRecurrenceType>()
                                      .ToDictionary(c => c, c => c.ToString());
        }

        /// <summary>
        /// Gets CampaignFilterType list
        /// </summary>
        /// <returns></returns>
        public Dictionary<CampaignFilterType, string> GetCampaignFilterTypes()
        {
            if (_campaignFilterTypes != null)
            {
                return _campaignFilterTypes;
            }

            // Uses the same build-once caching as the other lookups, but leaves
            // OptedInForCampaigns out of the choices.
            return _campaignFilterTypes = Enum.GetValues(typeof(CampaignFilterType))
                                      .Cast<CampaignFilterType>()
                                      .Where(x => x != CampaignFilterType.OptedInForCampaigns)
                                      .ToDictionary(c => c, c => c.ToString());
        }

        /// <summary>
        /// Gets CampaignFilterComparitor list
        /// </summary>
        /// <returns></returns>
        public Dictionary<CampaignFilterComparitor, string> GetCampaignFilterComparators()
        {
            if (_campaignFilterComparators != null)
            {
                return _campaignFilterComparators;
            }

            // Comparators are cached in the same way, with every enum value included.
            return _campaignFilterComparators = Enum.GetValues(typeof(CampaignFilterComparitor))
                                      .Cast<CampaignFilterComparitor>()
                                      .ToDictionary(c => c, c => c.ToString());
        }

        /// <summary>
        /// Gets CampaignMessageType list
        /// </summary>
        /// <returns></returns>
        public Dictionary<CampaignMessageType, string> GetCampaignMessageTypes()
        {
            if (_campaignMessageTypes != null)
            {
                return _campaignMessageTypes;
            }

            // Message types are cached in the same way, with every enum value included.
            return _campaignMessageTypes = Enum.GetValues(typeof(CampaignMessageType))
                                      .Cast<CampaignMessageType>()
                                      .ToDictionary(c => c, c => c.ToString());
        }

        /// <summary>
        /// Sets recurring types to manual on-create
        /// </summary>
        public void OnRecurringChanged()
        {
            // Any change of recurrence resets it to Manual and clears the recurring value and the
            // re-run flag, so nothing from the previous setting is kept.
            Campaign.RecurringType = CampaignRecurrenceType.Manual;
            Campaign.RecurringValue = null;
            Campaign.RecurringReRunSearch = false;
        }

        /// <summary>
        /// Adds a filter on-create
        /// </summary>
        public void AddFilter()
        {
            // The list is created on first use. Each new filter carries the global SystemID and is
            // otherwise left for the user to fill in.
            if (Campaign.CampaignFilters == null)
            {
                Campaign.CampaignFilters = new List<CampaignFilter>();
                Campaign.CampaignFilters.Add(new CampaignFilter { SystemID = _globals.SystemID });
            }
            else
                Campaign.CampaignFilters.Add(new CampaignFilter { SystemID = _globals.SystemID });
        }

        /// <summary>
        /// Removes filter on-remove
        /// </summary>
        /// <param name="campaignFilter"></param>
        public void RemoveFilter(CampaignFilter campaignFilter)
        {
            // This throws if CampaignFilters is still null. List.Remove returns false and changes
            // nothing when the filter is not in the list.
            Campaign.CampaignFilters.Remove(campaignFilter);
        }

        /// <summary>
        /// Adds a message on-create
        /// </summary>
        public void AddMessage()
        {
            // Works the same way as AddFilter: the list is created on first use and each new
            // message carries the global SystemID.
            if (Campaign.CampaignMessages == null)
            {
                Campaign.CampaignMessages = new List<CampaignMessage>();
                Campaign.CampaignMessages.Add(new CampaignMessage { SystemID = _globals.SystemID });
            }
            else
                Campaign.CampaignMessages.Add(new CampaignMessage { SystemID = _globals.SystemID });
        }

        /// <summary>
        /// Removed filter on-remove
        /// </summary>
        /// <param name="campaignMessage"></param>
        public void RemoveMessage(CampaignMessage campaignMessage)
        {
            // This throws if CampaignMessages is still null.
            Campaign.CampaignMessages.Remove(campaignMessage);
        }

        /// <summary>
        /// Sets the country id
        /// </summary>
        /// <param name="id"></param>
        public void OnCountryChange(string id)
        {
            // byte.Parse throws on text outside 0 to 255. A parsed 0 is accepted here but still
            // fails the country check in Submit.
            Campaign.CountryID = byte.Parse(id);
        }
    }
}
