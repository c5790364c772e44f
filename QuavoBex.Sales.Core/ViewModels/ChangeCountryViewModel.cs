/*
 * Lets the user pick a different country from the systems' country list, with the current one
 * marked as selected. Picking the country already stored just returns to the previous page.
 * Picking another country opens a confirmation popup whose ok and cancel buttons run this view
 * model's own confirm and cancel commands. Confirming asks the location service to change the
 * country. Both paths then hide the popup and go back without re-running the previous page's
 * setup.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.UIEnums;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Core.ViewModels
{
    public class ChangeCountryViewModel : BaseViewModel
    {
        private Services.Interfaces.IBagService _bagService;
        private Services.Interfaces.ILocationService _locationService;

        public ChangeCountryViewModel(
            INavService navService,
            IDialogService dialogService,
            ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService,
            ILocalStorageService localStorageService,
            Services.Interfaces.IBagService bagService,
            Services.Interfaces.ILocationService locationService)
            : base(navService,
            dialogService,
            loggingApiService,
            configurationDataService,
            localStorageService)
        {
            _bagService = bagService;
            _locationService = locationService;
        }

        /// <summary>
        /// Countries is assigned twice. The first assignment fills the backing list that the loop
        /// marks; the second raises the change notice again once the IsSelected flags are set.
        /// SelectedCountryID is awaited once for each country.
        /// </summary>
        protected override async Task InitCode()
        {
            Countries = await _configurationDataService.GetSystemsCountriesForChangeCountry();

            foreach (var country in countries)
            {
                country.IsSelected = (country.CountryID == await _locationService.SelectedCountryID());
            }

            Countries = countries;
        }

        private List<SystemCountryUIModel> countries;

        public List<SystemCountryUIModel> Countries
        {
            get => countries;
            set
            {
                countries = value;
                OnPropertyChanged(nameof(Countries));
            }
        }

        public SystemCountryUIModel SelectedCountry { get; set; }

        private Command<SystemCountryUIModel> selectedCountryChanged;

        public Command<SystemCountryUIModel> SelectedCountryChanged =>
            selectedCountryChanged ??
            (selectedCountryChanged = new Command<SystemCountryUIModel>(async (SystemCountryUIModel country) => await ExecuteSelectedCountryChanged(country)));

        private Command confirmSelectedCountryChanged;

        public Command ConfirmSelectedCountryChanged =>
            confirmSelectedCountryChanged ??
            (confirmSelectedCountryChanged = new Command(async () => await ExecuteConfirmSelectedCountryChanged()));

        private Command cancelSelectedCountryChanged;

        public Command CancelSelectedCountryChanged =>
            cancelSelectedCountryChanged ??
            (cancelSelectedCountryChanged = new Command(async () => await ExecuteCancelSelectedCountryChanged()));

        private async Task ExecuteSelectedCountryChanged(SystemCountryUIModel country)
        {
            SelectedCountry = country;
            // The tapped country is compared with the id held in local storage, not with the
            // IsSelected flags set during setup.
            if(SelectedCountry.CountryID != await _localStorageService.GetData<byte>(DataName.CountryID))
            {
                // The confirm and cancel commands are handed to the dialog as its button actions,
                // together with the chosen country.
                await _navService.PopupDialog("Change country", "Some of your bag items will be cleard, Are you sure you want to change the country?", FontAwesomeIconTypes.WarningIcon, "ok", ConfirmSelectedCountryChanged, SelectedCountry, "cancel", CancelSelectedCountryChanged, null);
            }
            else
            {
                await _navService.GoBack(callPreviousPagesInit: false);
            }
        }

        /// <summary>
        /// Errors do not stop the flow. An OfflineException shows the offline page, and any other
        /// error is logged and its message shown. In every case the popup is then hidden and the
        /// page goes back.
        /// </summary>
        private async Task ExecuteConfirmSelectedCountryChanged()
        {
            try
            {
                await _locationService.ChangeCountry(SelectedCountry.CountryID);               
                
            }
            catch (OfflineException)
            {
                await _navService.ShowOfflinePage();
            }
            catch (System.Exception e)
            {
                _loggingApiService.TrackError($"Error setting country", e);
                await _dialogService.ShowMessage(e.Message, "Error");
            }
            // The popup is hidden before going back, and neither step asks the previous page to
            // run its setup again.
            await _navService.HidePopup(false);
            await _navService.GoBack(callPreviousPagesInit: false);
        }

        private async Task ExecuteCancelSelectedCountryChanged()
        {
            await _navService.HidePopup(false);
            await _navService.GoBack(callPreviousPagesInit: false);
        }
    }
}
