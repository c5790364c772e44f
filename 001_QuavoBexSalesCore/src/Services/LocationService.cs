using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Core.UIModels;
using QuavoBex.Sales.Core.ViewModels;

namespace QuavoBex.Sales.Core.Services
{
    /// <summary>
    /// Keeps the country and branch the customer shops in, and what changes with them: the
    /// system country, the menu and, on a change of branch or country, the bag.
    /// </summary>
    public class LocationService : ILocationService, ICoreService
    {
        private readonly INavService _navService;
        private readonly IDialogService _dialogService;
        private readonly ILoggingApiService _loggingApiService;
        private readonly IConfigurationDataService _configurationDataService;
        private readonly ILocalStorageService _localStorageService;
        private readonly Globals _globals;
        private readonly IBagService _bagService;

        private LocationListItemUIModel _pendingLocation;
        private IBagService _pendingBagService;

        public LocationService(INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService, ILocalStorageService localStorageService, Globals globals, IBagService bagService)
        {
            _navService = navService;
            _dialogService = dialogService;
            _loggingApiService = loggingApiService;
            _configurationDataService = configurationDataService;
            _localStorageService = localStorageService;
            _globals = globals;
            _bagService = bagService;
        }

        public INavService NavService => _navService;
        public IDialogService DialogService => _dialogService;
        public ILoggingApiService LoggingApiService => _loggingApiService;
        public IConfigurationDataService ConfigurationDataService => _configurationDataService;
        public ILocalStorageService LocalStorageService => _localStorageService;
        public Globals Globals => _globals;

        public List<Country> Countries { get; set; }

        public Task<byte> SelectedCountryID()
        {
            return _localStorageService.GetData<byte>(DataName.CountryID);
        }

        /// <summary>
        /// An unknown sub-domain leaves everything as it was.
        /// </summary>
        public async Task FillOnlineOrderingSystemCountry(string subDomain)
        {
            try
            {
                var systemCountry = await _configurationDataService.GetSystemCountryBySubDomain(subDomain);
                if (systemCountry != null)
                {
                    await StoreSystemCountry(systemCountry);
                }
            }
            catch (OfflineException)
            {
                await _navService.ShowOfflinePage();
            }
            catch (Exception ex)
            {
                _loggingApiService.TrackError("Error loading the shop's country", ex);
                await _dialogService.ShowError(ex, "Error", "OK", null);
            }
        }

        /// <summary>
        /// A new country empties the bag and forgets the branch and sales channel, then the app
        /// starts again in that country.
        /// </summary>
        public async Task ChangeCountry(byte countryId)
        {
            var systemCountry = await _configurationDataService.GetSystemCountry(countryId);
            if (countryId != await SelectedCountryID())
            {
                await _bagService.ClearBag();
                await _localStorageService.ClearData(DataName.BranchID);
                await _localStorageService.ClearData(DataName.BranchName);
                await _localStorageService.ClearData(DataName.BranchLocation);
                await _localStorageService.ClearData(DataName.SalesChannelID);
            }
            await StoreSystemCountry(systemCountry);
            await _navService.NavigateTo<IndexTabbedPageViewModel>(true);
        }

        /// <summary>
        /// Asks first when the bag holds items and the branch is another one; the confirm command
        /// then carries the change through ChangeLocationProcedures. Otherwise the change is made
        /// at once.
        /// </summary>
        public async Task ChangeLocation(LocationListItemUIModel location, bool askToConfirm, Command confirmCommand, Command cancelCommand, IBagService bagService)
        {
            _pendingLocation = location;
            _pendingBagService = bagService ?? _bagService;

            var bag = await _localStorageService.GetData<BagUIModel>(DataName.Bag);
            if (askToConfirm && bag != null && bag.HasItems && location.ItemID != await _localStorageService.GetData<int>(DataName.BranchID))
            {
                await _navService.PopupDialog("Change location", "Your bag holds items from another location. Changing the location empties the bag. Do you want to continue?",
                    FontAwesomeIconTypes.WarningIcon, "Continue", confirmCommand, null, "Cancel", cancelCommand);
                return;
            }

            await ChangeLocationProcedures(confirmCommand, cancelCommand);
        }

        /// <summary>
        /// Makes the change asked for by ChangeLocation: another branch empties the bag, then the
        /// branch, its menu for the sales channel and its wait time are stored, and any open popup
        /// is closed.
        /// </summary>
        public async Task ChangeLocationProcedures(Command confirmCommand, Command cancelCommand)
        {
            var location = _pendingLocation;
            if (location == null)
            {
                return;
            }

            if (location.ItemID != await _localStorageService.GetData<int>(DataName.BranchID))
            {
                await _pendingBagService.ClearBag();
            }

            var salesChannelID = await _localStorageService.GetData<int>(DataName.SalesChannelID);
            await _localStorageService.SetData(DataName.BranchID, location.ItemID);
            await _localStorageService.SetData(DataName.BranchName, location.LocationTitle);
            await _localStorageService.SetData(DataName.BranchLocation, location);
            await _localStorageService.SetData(DataName.BranchCollectionWaitTime, location.CollectionWaitTime);
            await _localStorageService.SetData(DataName.MenuID, await _configurationDataService.GetMenuID(salesChannelID, location.ItemID));
            _pendingLocation = null;

            await _navService.HidePopup();
        }

        private async Task StoreSystemCountry(SystemsCountries systemCountry)
        {
            _globals.SystemID = systemCountry.SystemID;
            await _localStorageService.SetData(DataName.SystemID, systemCountry.SystemID);
            await _localStorageService.SetData(DataName.SystemCountry, systemCountry);
            await _localStorageService.SetData(DataName.CountryID, systemCountry.CountryID);
            await _localStorageService.SetData(DataName.LanguageID, systemCountry.LanguageID);
        }
    }
}
