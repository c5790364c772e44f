/*
 * Backs a customer search page. The user picks a country and builds a list of campaign filters,
 * and Search validates them and fetches one page of matching customers. The checked customers on
 * that page can then be given points, or the results exported to an Excel file. A successful
 * Search copies the filters, country and paging values into the lastUsed fields, and OnChangePage
 * and ExportExcel read those copies rather than the live form. Selection lives in each customer's
 * Checked flag, with IsAllSelected pushing one value to every row of the current page.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.Client.Common.Services;

namespace QuavoBex.Sales.Web.Client.Common.ViewModels
{
    public class CustomersViewModel : BaseViewModel
    {
        private readonly IWebConfigurationDataService _webConfigurationDataService;
        private readonly Globals _globals;
        private NavigationManager _navigationManager;
        private IJSRuntime _jSRuntime;
        /// <summary>
        /// Copies taken by the last successful Search. They stay null until then, and paging and
        /// export use them instead of the values being edited.
        /// </summary>
        private List<CampaignFilter> lastUsedCampaignFilters;
        private BaseQueryStringParameters lastUsedQueryStringParameters;
        private byte? lastUsedCountryId;
        /// <summary>
        /// Backing field for IsAllSelected. OnCustomerSelect clears it directly, so unchecking one
        /// row turns off the select-all box without unchecking the other rows.
        /// </summary>
        private bool _isAllSelected = false;

        public CustomersViewModel(INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService, IConfigurationDataService configurationDataService, ILocalStorageService localStorageService, Globals globals, IJSRuntime jSRuntime, NavigationManager navigationManager) :
            base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            // The cast throws InvalidCastException if the injected configuration service does not
            // implement IWebConfigurationDataService, whose customer and export calls this view
            // model needs.
            _webConfigurationDataService = (IWebConfigurationDataService)configurationDataService;
            _globals = globals;
            // The filter list and the points DTO are created here and wrapped in their edit
            // contexts, so the forms bind to these same instances.
            FilterEditContext = new EditContext(CampaignFilters = new List<CampaignFilter>());
            PointsEditContext = new EditContext(AddPointsToCustomersDto = new AddPointsToCustomersDto());
            QueryStringParameters = new BaseQueryStringParameters();
            _jSRuntime = jSRuntime;
            _navigationManager = navigationManager;
        }

        public EditContext FilterEditContext { get; private set; }
        public List<CampaignFilter> CampaignFilters { get; private set; }
        public List<Country> Countries { get; private set; }
        public byte CountryId { get; private set; }
        public EditContext PointsEditContext { get; }
        public List<string> FilterInvalidFields { get; set; }
        public List<string> PointsInvalidFields { get; set; }
        public AddPointsToCustomersDto AddPointsToCustomersDto { get; }
        public PagedListWrapper<DefaultCustomerDto> Customers { get; private set; }
        public BaseQueryStringParameters QueryStringParameters { get; }
        public bool IsDownloading { get; private set; }
        /// <summary>
        /// Setting the value immediately applies it to every customer on the current page through
        /// SelectAll.
        /// </summary>
        public bool IsAllSelected
        {
            get
            {
                return _isAllSelected;
            }
            set
            {
                _isAllSelected = value;
                SelectAll();
            }
        }
        /// <summary>
        /// Set when two filters share a type. AddFilter shows it for five seconds, and RemoveFilter
        /// keeps it set while a duplicate remains.
        /// </summary>
        public bool wrongChoose { get; set; }
        public List<CampaignFilterType> updateCampaignFilterType { get; set; }
        protected override async Task InitCode()
        {
            wrongChoose = false;
            // Offers every filter type except Birthdate for editing.
            updateCampaignFilterType = Enum.GetValues(typeof(CampaignFilterType)).Cast<CampaignFilterType>().Where(x => x != CampaignFilterType.Birthdate).ToList();
            Countries = await _webConfigurationDataService.SystenCountries();
            // With exactly one country it is selected automatically. Otherwise CountryId stays 0
            // until OnCountryChange, and Search reports 0 as a missing country.
            if (Countries.Count == 1)
            {
                CountryId = Countries.FirstOrDefault().CountryID;
            }
        }

        public async Task AddFilter()
        {
            // A null list is replaced by a new one holding a single filter stamped with the
            // current system ID.
            if (CampaignFilters == null)
            {
                CampaignFilters = new List<CampaignFilter>() { new CampaignFilter { SystemID = _globals.SystemID } };
            }
            else
            {
                // A new filter is refused while two existing filters already share a type, for
                // example two Age filters. The flag is raised for five seconds and the method
                // returns without adding anything.
                var hasDuplicateType = CampaignFilters.GroupBy(x => x.FilterType).Any(g => g.Count() > 1);
                if (hasDuplicateType)
                {
                    wrongChoose = true;
                    await Task.Delay(TimeSpan.FromSeconds(5));
                    wrongChoose = false;
                    return;
                }
                else
                    CampaignFilters.Add(new CampaignFilter { SystemID = _globals.SystemID });
            }

        }
        public void RemoveFilter(CampaignFilter campaignFilter)
        {
            CampaignFilters.Remove(campaignFilter);
            // Rechecks the remaining filters so the duplicate warning clears only once no type
            // appears twice.
            var hasDuplicateType = CampaignFilters.GroupBy(x => x.FilterType).Any(g => g.Count() > 1);
            if (hasDuplicateType)
            {
                wrongChoose = true;
                return;
            }
            wrongChoose = false;

        }

        public void OnCountryChange(string id)
        {
            // byte.Parse throws on text that is not a whole number from 0 to 255.
            CountryId = byte.Parse(id);
        }

        public void NavigateToCustomerDetails(DefaultCustomerDto selectedCustomer)
        {
            // Builds a relative address such as customer-details/42 from the customer's ID.
            _navigationManager.NavigateTo(string.Format("customer-details/{0}", selectedCustomer.CustomerID));
        }

        /// <summary>
        /// Pages through the last successful search rather than the filters and country being
        /// edited, so edits made since do not change the paged results. This throws if no search
        /// has succeeded yet, because the saved parameters are still null.
        /// </summary>
        public async Task OnChangePage(int page)
        {
            IsBusy = true;
            lastUsedQueryStringParameters.PageNumber = page;
            Customers = await _webConfigurationDataService.GetCustomersByCampaignFilters(lastUsedCampaignFilters, lastUsedCountryId.Value, lastUsedQueryStringParameters);
            IsBusy = false;
        }

        public async Task Search()
        {
            bool allOk = true;
            FilterInvalidFields = new List<string>();
            // The country is checked first. Filter values are checked only when a country is
            // chosen.
            if (CountryId == 0)
            {
                allOk = false;
                FilterInvalidFields.Add("Country");
            }
            if (allOk)
            {
                // Each filter must have a value in the field its type uses: FilterValueInt for
                // Age, FilterValueDate for LastActive, FilterValueDeciaml for balance and spend,
                // BooleanFilterValue for consent, and non-blank FilterValueString for City, Gender
                // and Email. Each failing filter adds its own Filter value entry, and types not
                // listed pass unchecked.
                if (CampaignFilters?.Count > 0)
                {
                    foreach (var campaignFilter in CampaignFilters)
                    {
                        switch (campaignFilter.FilterType)
                        {
                            case CampaignFilterType.Age:
                                if (campaignFilter.FilterValueInt == null)
                                {
                                    allOk = false;
                                    FilterInvalidFields.Add("Filter value");
                                }
                                break;
                            case CampaignFilterType.LastActive:
                                if (campaignFilter.FilterValueDate == null)
                                {
                                    allOk = false;
                                    FilterInvalidFields.Add("Filter value");
                                }
                                break;
                            case CampaignFilterType.TotalLoyalityBalance:
                            case CampaignFilterType.AverageSpend:
                                if (campaignFilter.FilterValueDeciaml == null)
                                {
                                    allOk = false;
                                    FilterInvalidFields.Add("Filter value");
                                }
                                break;
                            case CampaignFilterType.HasConsented:
                                if (campaignFilter.BooleanFilterValue == null)
                                {
                                    allOk = false;
                                    FilterInvalidFields.Add("Filter value");
                                }
                                break;
                            case CampaignFilterType.City:
                            case CampaignFilterType.Gender:
                            case CampaignFilterType.Email:
                                if (string.IsNullOrWhiteSpace(campaignFilter.FilterValueString))
                                {
                                    allOk = false;
                                    FilterInvalidFields.Add("Filter value");
                                }
                                break;
                            default:

                                break;
                        }

                    }
                    // Duplicate types are rejected here as well, because the warning raised by
                    // AddFilter does not block a search.
                    if (CampaignFilters.GroupBy(x => x.FilterType).Any(g => g.Count() > 1))
                    {
                        allOk = false;
                        FilterInvalidFields.Add("It is not allow to duplicate filter type");
                    }
                }

            }
            if (allOk)
            {
                IsBusy = true;
                wrongChoose = false;
                // Copies the filters, the country and the paging values so later edits in the form do
                // not affect paging or export of these results.
                lastUsedCampaignFilters = Newtonsoft.Json.JsonConvert.DeserializeObject<List<CampaignFilter>>(Newtonsoft.Json.JsonConvert.SerializeObject(CampaignFilters));
                lastUsedCountryId = CountryId;
                // A fresh parameters object is used so OnChangePage can change its page number
                // without touching QueryStringParameters.
                lastUsedQueryStringParameters = new BaseQueryStringParameters { PageNumber = QueryStringParameters.PageNumber, PageSize = QueryStringParameters.PageSize };
                Customers = await _webConfigurationDataService.GetCustomersByCampaignFilters(lastUsedCampaignFilters, CountryId, lastUsedQueryStringParameters);
                IsBusy = false;
            }
        }

        public async Task AddPoints()
        {
            // Only checked customers on the currently loaded page are sent. With no results
            // loaded, the ID list is null.
            AddPointsToCustomersDto.CustomerIDs = Customers?.Items.Where(m => m.Checked).Select(x => x.CustomerID).ToList();
            if (PointsEditContext.Validate())
            {
                // Points of null or 0 stop the request with a message, even when the edit context
                // passes.
                if (AddPointsToCustomersDto.Points == null || AddPointsToCustomersDto.Points == 0)
                {
                    PointsInvalidFields = new List<string>() { "Please add points." };
                    return;
                }
                IsBusy = true;
                await _webConfigurationDataService.AddPointsToCustomers(AddPointsToCustomersDto);
                // Clears the entered amounts after the call, then reruns Search, which returns to
                // the page number in QueryStringParameters. If the form's filters have become
                // invalid since the last search, Search returns without refreshing the list.
                AddPointsToCustomersDto.Stamps = 0;
                AddPointsToCustomersDto.Points = null;
                await Search();
                IsBusy = false;
            }
        }

        public async Task ExportExcel()
        {
            IsDownloading = true;
            // Exports the last searched filters and country (before any search, the chosen country).
            // The date in the file name uses the invariant culture, for example
            // Customers2024-01-31.xlsx.
            byte[] data = await _webConfigurationDataService.ExportCustomerExcel(lastUsedCampaignFilters, lastUsedCountryId ?? CountryId);
            var fileName = "Customers" + DateTime.Now.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + ".xlsx";
            // The file bytes are passed to the JavaScript function saveAsFile as a Base64 string,
            // together with the file name.
            await _jSRuntime.InvokeAsync<object>("saveAsFile", fileName, Convert.ToBase64String(data));
            IsDownloading = false;
        }

        public void OnCustomerSelect(DefaultCustomerDto customerDto)
        {
            // Toggles one row. Unchecking clears the select-all flag, while checking never sets
            // it, even when every row ends up checked.
            customerDto.Checked = !customerDto.Checked;
            if (!customerDto.Checked)
            {
                _isAllSelected = false;
            }
        }
        public void SelectAll()
        {
            // Does nothing while no results are loaded or the current page is empty.
            if (Customers?.Items?.Any() == true)
            {
                foreach (var customer in Customers.Items)
                {
                    customer.Checked = _isAllSelected;
                }
            }

        }

    }
}
