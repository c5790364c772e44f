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
    public class LocationService : CoreServices, ILocationService
    {
        private readonly IBagService _bagService;

        private LocationListItemUIModel _pendingLocation;
        private IBagService _pendingBagService;

        public LocationService(INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService, ILocalStorageService localStorageService, Globals globals, IBagService bagService)
            : base(navService, localStorageService, configurationDataService, loggingApiService, dialogService, globals)
        {
            _bagService = bagService;
        }

        public List<Country> Countries { get; set; }

        public Task<byte> SelectedCountryID()
        {
            return LocalStorageService.GetData<byte>(DataName.CountryID);
        }

        /// <summary>
        /// An unknown sub-domain leaves everything as it was.
        /// </summary>
        public async Task FillOnlineOrderingSystemCountry(string subDomain)
        {
            try
            {
                var systemCountry = await ConfigurationDataService.GetSystemCountryBySubDomain(subDomain);
                if (systemCountry != null)
                {
                    await StoreSystemCountry(systemCountry);
                }
            }
            catch (OfflineException)
            {
                await NavService.ShowOfflinePage();
            }
            catch (Exception ex)
            {
                LoggingApiService.TrackError("Error loading the shop's country", ex);
                await DialogService.ShowError(ex, "Error", "OK", null);
            }
        }

        /// <summary>
        /// A new country empties the bag and forgets the branch and sales channel, then the app
        /// starts again in that country.
        /// </summary>
        public async Task ChangeCountry(byte countryId)
        {
            var systemCountry = await ConfigurationDataService.GetSystemCountry(countryId);
            if (countryId != await SelectedCountryID())
            {
                await _bagService.ClearBag();
                await LocalStorageService.ClearData(DataName.BranchID);
                await LocalStorageService.ClearData(DataName.BranchName);
                await LocalStorageService.ClearData(DataName.BranchLocation);
                await LocalStorageService.ClearData(DataName.SalesChannelID);
            }
            await StoreSystemCountry(systemCountry);
            await NavService.NavigateTo<IndexTabbedPageViewModel>(true);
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

            var bag = await LocalStorageService.GetData<BagUIModel>(DataName.Bag);
            if (askToConfirm && bag != null && bag.HasItems && location.ItemID != await LocalStorageService.GetData<int>(DataName.BranchID))
            {
                await NavService.PopupDialog("Change location", "Your bag holds items from another location. Changing the location empties the bag. Do you want to continue?",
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

            if (location.ItemID != await LocalStorageService.GetData<int>(DataName.BranchID))
            {
                await _pendingBagService.ClearBag();
            }

            var salesChannelID = await LocalStorageService.GetData<int>(DataName.SalesChannelID);
            await LocalStorageService.SetData(DataName.BranchID, location.ItemID);
            await LocalStorageService.SetData(DataName.BranchName, location.LocationTitle);
            await LocalStorageService.SetData(DataName.BranchLocation, location);
            await LocalStorageService.SetData(DataName.BranchCollectionWaitTime, location.CollectionWaitTime);
            await LocalStorageService.SetData(DataName.MenuID, await ConfigurationDataService.GetMenuID(salesChannelID, location.ItemID));
            _pendingLocation = null;

            await NavService.HidePopup();
        }

        private async Task StoreSystemCountry(SystemsCountries systemCountry)
        {
            Globals.SystemID = systemCountry.SystemID;
            await LocalStorageService.SetData(DataName.SystemID, systemCountry.SystemID);
            await LocalStorageService.SetData(DataName.SystemCountry, systemCountry);
            await LocalStorageService.SetData(DataName.CountryID, systemCountry.CountryID);
            await LocalStorageService.SetData(DataName.LanguageID, systemCountry.LanguageID);
        }
    }
}
