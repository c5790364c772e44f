/*
 * Shows the location service's countries as a popup list keyed by country ID. Picking an entry
 * hides the popup, switches the current country through the location service and clears the
 * navigation back stack. The displayed list is always read from the service, not kept here.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Core.ServiceInterfaces;
namespace QuavoBex.Sales.Core.ViewModels
{
    public class LandingCountryListViewModel : BasePopupListViewModel<List<Country>>
    {
        ILocationService _locationService;

        public LandingCountryListViewModel(INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService,
           IConfigurationDataService configurationDataService, ILocalStorageService localStorageService, ILocationService locationService) : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            _locationService = locationService;
        }

        protected override async Task InitCode(List<Country> countries)
        {
            // The private setter stores nothing and only raises a change notification, so bindings
            // re-read the location service's list rather than this argument.
            this.Countries = countries;
        }

        public List<Country> Countries
        {
            get
            {
                return _locationService.Countries;
            }
            private set
            {
                this.OnPropertyChanged(nameof(Countries));
            }
        }

        protected override Task ExecuteCancelPopup()
        {
            throw new NotImplementedException();
        }

        protected override async Task<Dictionary<int, string>> SetIdNameList(List<Country> parameter)
        {
            Dictionary<int, string> idNameList = new Dictionary<int, string>();
            // Dictionary.Add throws on a repeated CountryID, so each country needs a distinct ID.
            parameter.ForEach(l => idNameList.Add(l.CountryID, l.Name));
            return idNameList;
        }

        protected override async Task ExecuteSelecListItem(KeyValuePair<int, string> listItem)
        {
            try
            {
              // The steps run in order: hide the popup, change the country, then clear the back
              // stack. The key is cast to byte, so only IDs 0–255 pass through unchanged.
              await _navService.HidePopup(false);
              await _locationService.ChangeCountry((byte)listItem.Key);
              await _navService.ClearBackStack();
            }
            catch (OfflineException)
            {
                // Offline failures open the offline page instead of the error dialog.
                await _navService.ShowOfflinePage();
            }
            catch (Exception ex)
            {
                this._loggingApiService.TrackError("Error selecting country ", ex);
                await this._dialogService.ShowError(ex, "Error", "OK", null);
            }
        }

        protected override async Task<bool> SetShowCloseButton()
        {
            // False tells the base class not to show a close button.
            return false;
        }
    }
}
