/*
 * Backs a form that sends a push notification to the current system's customers. Customers are
 * loaded per country and page into Customers. Each handler that reloads them records the paging it
 * used, so later page or page-size changes can resend it. Checkmarks live on the customer items
 * themselves, and IsCurrentSelected acts as a select-all for the current page. Submit gathers the
 * checked IDs, validates the form, sends NotificationDto through the service and puts the outcome
 * in ResponseText.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Enums;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.Client.Common.Services;
using Microsoft.AspNetCore.Components.Forms;

namespace QuavoBex.Sales.Web.Client.Common.ViewModels
{
    public class PushNotificationsViewModel : BaseViewModel
    {
        private IWebConfigurationDataService _webConfigurationDataService;
        private Globals _globals;
        /// <summary>
        /// Backs IsCurrentSelected. Handlers write this field directly to clear the flag without
        /// running SelectCurrent, so existing checkmarks stay as they are.
        /// </summary>
        private bool _isCurrentSelected;
        public Action InvokeStateChanged { get; set; }
        /// <summary>
        /// Paging used by the last customer load. OnChangePage and OnShowRecordsChange edit and
        /// reuse this object, so InitCode or OnCountryChange must create it first.
        /// </summary>
        private BaseQueryStringParameters lastUsedQueryStringParameters;

        public PagedListWrapper<DefaultCustomerDto> Customers { get; private set; }

        public PushNotificationsViewModel(
            INavService navService, 
            IDialogService dialogService, 
            ILoggingApiService loggingApiService, 
            IConfigurationDataService configurationDataService,
            ILocalStorageService localStorageService,
            Globals globals) : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            _webConfigurationDataService = (IWebConfigurationDataService)configurationDataService;
            _globals = globals;
            // EditContext wraps the same NotificationDto instance that Submit sends, so form edits
            // land directly in the request.
            EditContext = new EditContext(NotificationDto = new NotificationDto());
            QueryStringParameters = new BaseQueryStringParameters();
        }

        public List<Country> Countries { get; set; }
        public EditContext EditContext { get; private set; }
        public BaseQueryStringParameters QueryStringParameters { get; }
        public NotificationDto NotificationDto { get; private set; }
        public ObservableCollection<string> InvalidFields { get; set; }
        /// <summary>
        /// Setting the property applies the value to every customer on the current page through
        /// SelectCurrent.
        /// </summary>
        public bool IsCurrentSelected
        {
            get
            {
                return _isCurrentSelected;
            }
            set
            {
                _isCurrentSelected = value;
                SelectCurrent();
            }
        }
        public string ResponseText { get; private set; }
        public PagedListWrapper<DefaultCustomerDto> AllCustomers { get; private set; }
        public byte countryID { get; set; }
        public int AnonymousCustomersCount { get; set; }


        /// <summary>
        /// Customers are loaded here only when the system has exactly one country. With several
        /// countries, Customers stays unset until OnCountryChange picks one.
        /// </summary>
        protected override async Task InitCode()
        {
            IsBusy = true;
            Countries = new List<Country>();

            Countries = await _webConfigurationDataService.SystenCountries();
            if (Countries.Count == 1)
            {
                _isCurrentSelected = false;
                countryID = Countries.FirstOrDefault().CountryID;
                lastUsedQueryStringParameters = new BaseQueryStringParameters
                {
                    PageNumber = QueryStringParameters.PageNumber,
                    PageSize = QueryStringParameters.PageSize
                };
                Customers = await _webConfigurationDataService.GetCustomersByCountry(countryID, lastUsedQueryStringParameters);
                AnonymousCustomersCount = await _webConfigurationDataService.GetAnonymousCustomersCountBySystemID();
            }
            IsBusy = false;

        }

        public void OnCustomerSelect(DefaultCustomerDto customerDto)
        {
            customerDto.Checked = !customerDto.Checked;
            // Unchecking one customer clears the select-all flag but leaves the others checked.
            if (!customerDto.Checked)
            {
                _isCurrentSelected = false;
            }
            // ToList forces the lazy Select to run, so the assignment inside it marks each page
            // item that has the toggled customer's ID.
            Customers.Items.Where(c => c.CustomerID == customerDto.CustomerID).Select(c => c.Checked = customerDto.Checked).ToList();
        }
        /// <summary>
        /// The caller cannot await an async void handler, so it calls InvokeStateChanged itself
        /// once the data arrives. byte.Parse throws on non-numeric text or values above 255. Paging
        /// restarts from QueryStringParameters, not from the last page used.
        /// </summary>
        public async void OnCountryChange(string id)
        {
            IsBusy = true;
            _isCurrentSelected = false;
            countryID = byte.Parse(id);
            lastUsedQueryStringParameters = new BaseQueryStringParameters
            {
                PageNumber = QueryStringParameters.PageNumber,
                PageSize = QueryStringParameters.PageSize
            };
            Customers = await _webConfigurationDataService.GetCustomersByCountry(countryID, lastUsedQueryStringParameters);
            AnonymousCustomersCount = await _webConfigurationDataService.GetAnonymousCustomersCountBySystemID();
            IsBusy = false;
            InvokeStateChanged?.Invoke();

        }
        public async Task OnChangePage(int page)
        {
            IsBusy = true;
            lastUsedQueryStringParameters.PageNumber = page;
            Customers = await _webConfigurationDataService.GetCustomersByCountry(countryID, lastUsedQueryStringParameters);
            _isCurrentSelected = false;
            IsBusy = false;
        }
        public async void OnShowRecordsChange(string pageSize)
        {
            IsBusy = true;
            // A page-size change returns to page 1 because the old page may not exist at the new
            // size. For example, with 120 customers, page 5 at 10 rows has no counterpart at 100
            // rows, which gives only 2 pages.
            lastUsedQueryStringParameters.PageNumber = 1;
            lastUsedQueryStringParameters.PageSize = int.Parse(pageSize);
            Customers = await _webConfigurationDataService.GetCustomersByCountry(countryID, lastUsedQueryStringParameters);
            _isCurrentSelected = false;
            IsBusy = false;
            InvokeStateChanged?.Invoke();
        }
        /// <summary>
        /// Sets Checked on every item of the current page to the select-all flag; customers on
        /// other pages are not affected.
        /// </summary>
        public void SelectCurrent()
        {
            if (Customers?.Items?.Any() ?? false)
            {
                foreach (var customerDto in Customers.Items)
                {
                    customerDto.Checked = _isCurrentSelected;
                    Customers.Items.Where(x => x.CustomerID == customerDto.CustomerID)
                        .Select(c => c.Checked = _isCurrentSelected).ToList();

                }
            }

        }
        public async Task Submit()
        {
            InvalidFields = new ObservableCollection<string>();
            // Only checked customers on the currently loaded page are collected.
            NotificationDto.CustomerIDs = Customers?.Items?.Where(x => x.Checked)?.Select(x => x.CustomerID)?.ToList();
            // At least one recipient group must be chosen: all customers, some checked customers,
            // or anonymous customers.
            if (!NotificationDto.IsAllCustomerSelected && !(NotificationDto.CustomerIDs?.Any() ?? false) && !NotificationDto.SendToAnonymousCustomers)
            {
                InvalidFields.Add("Select at least 1 customer.");
            }
            // Both EditContext validation and the recipient check must pass. Otherwise nothing is
            // sent, and InvalidFields holds the recipient error if it failed.
            if (EditContext.Validate() && InvalidFields.Count == 0)
            {
                IsBusy = true;
                NotificationDto.CountryID = countryID;
                NotificationDto.SystemID = _globals.SystemID;
                var response = await _webConfigurationDataService.SendNotification(NotificationDto);
                // A non-blank error message takes precedence. Otherwise the counts are shown, for
                // example "Success count: 8, Failure count: 2".
                if (!string.IsNullOrWhiteSpace(response.ErrorMessage))
                {
                    ResponseText = response.ErrorMessage;
                }
                else
                {
                    ResponseText = $"Success count: {response.SuccessCount}, Failure count: {response.FailureCount}";
                }
                IsBusy = false;
            }
        }
    }
}
