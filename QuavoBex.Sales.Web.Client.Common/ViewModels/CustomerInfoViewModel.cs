/*
 * Lists customer info items for one chosen country and language. `InitCode` fills the country and
 * language dropdowns. Each change handler stores the parsed selection and clears the current list,
 * so results from the old selection are not shown. `GetCustomerInfo` fetches items for the stored
 * pair, and `Delete` removes one item and refetches with the same pair.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.Services;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.Client.Common.Services;

namespace QuavoBex.Sales.Web.Client.Common.ViewModels
{
    public class CustomerInfoViewModel : BaseViewModel
    {
        public List<Country> Countries { get; private set; }

        public List<CustomerInfoItem> CustomerInfoItems { get; set; }

        public byte CountryId { get; set; }

        public List<S_Languages> Languages { get; set; }

        public int LanguageId { get; set; }

        IWebConfigurationDataService _webConfigurationDataService;
        public CustomerInfoViewModel(
           INavService navService,
           IDialogService dialogService,
           ILoggingApiService loggingApiService,
           IConfigurationDataService configurationDataService,
           ILocalStorageService localStorageService) : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            _webConfigurationDataService = (IWebConfigurationDataService)configurationDataService;
        }

        public void OnCountryChanged(object countryId)
        {
            // `Byte.Parse` accepts only 0–255, so "300" throws `OverflowException`. A null
            // argument throws `NullReferenceException` at `ToString`.
            this.CountryId = Byte.Parse(countryId.ToString());
            // Set to null rather than emptied, so nothing shows until `GetCustomerInfo` runs for
            // the new selection.
            this.CustomerInfoItems = null;
        }

        public void OnLanguageChanged(object languageId)
        {
            this.LanguageId = int.Parse(languageId.ToString());
            this.CustomerInfoItems = null;
        }

        protected override async Task InitCode()
        {
            IsBusy = true;
            Countries = await _webConfigurationDataService.SystenCountries();
            this.Languages = await _webConfigurationDataService.GetAllLanguagesAndFlags(true);

            IsBusy = false;
        }

        public async Task Delete(int id)
        {
            // The delete is scoped by the currently selected language. The refetch uses the same
            // country and language, so the list reflects the removal.
            await _webConfigurationDataService.DeleteCustomerInfoItem(id, LanguageId);
            await GetCustomerInfo();
        }

        public async Task GetCustomerInfo()
        {
            IsBusy = true;
            // If this call throws, `IsBusy` stays true because the reset is skipped.
            CustomerInfoItems = await _webConfigurationDataService.LinkCustomerInfoItems(this.CountryId, this.LanguageId);
            IsBusy = false;
        }
    }
}
