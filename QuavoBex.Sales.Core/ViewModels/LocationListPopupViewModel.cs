/*
 * Backs the popup for picking a store location. SetIdNameList reads the sales channel and country
 * from local storage, loads the location items into Locations and labels each one. Disabled items
 * carry their button text and the currently stored branch gets a current marker. Selecting an
 * enabled item hands it to the location service's ChangeLocation together with the ConfirmPopup
 * and CancelPopup commands, and ConfirmPopup runs ChangeLocationProcedures. Locations is shared by
 * these steps, so SetIdNameList must run before any selection; cancel and both error paths call
 * HidePopup twice.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Core.ViewModels
{
    public class LocationListPopupViewModel : BasePopupListViewModel
    {
        ILocationService _locationService;
        IBagService _bagService;

        public LocationListPopupViewModel(INavService navService,
                                  IDialogService dialogService,
                                  ILoggingApiService loggingApiService,
                                  IConfigurationDataService configurationDataService,
                                  ILocalStorageService localStorageService,
                                  ILocationService locationService,
                                  IBagService bagService)
                                  : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            _locationService = locationService;
            _bagService = bagService;
        }

        protected override async Task InitCode()
        {
        }

        private List<LocationListItemUIModel> Locations { get; set; }

        /// <summary>
        /// True when the ID equals the BranchID in local storage; SetIdNameList calls it once per
        /// location, so storage is read once per item.
        /// </summary>
        private async Task<bool> IsCurrentLocation(int locationId)
        {
            var currentLocationId = await _localStorageService.GetData<int>(DataName.BranchID);
            if (locationId == currentLocationId)
            {
                return true;
            }
            return false;
        }

        protected override async Task<Dictionary<int, string>> SetIdNameList()
        {
            var salesChannelID = await _localStorageService.GetData<int>(DataName.SalesChannelID);
            // The country ID is read from storage as a byte, unlike the int sales channel.
            var country = await _localStorageService.GetData<byte>(DataName.CountryID);

            var idNameList = new Dictionary<int, string>();
            // Without a positive sales channel no locations are loaded, Locations stays unassigned
            // and an empty list is returned.
            if (salesChannelID > 0)
            {
                Locations = await _configurationDataService.LocationListItems(salesChannelID, country);
                foreach (var item in Locations)
                {
                    // Labels never combine both suffixes because the current marker needs
                    // IsEnabled; with three locations where enabled item 5 is the stored branch,
                    // item 5 shows its title followed by "- current", while a single location
                    // never gets the marker.
                    string extraText = "";
                    if (item.IsEnabled == false)
                    {
                        extraText = " - " + item.SelectLocationButtonText;
                    }
                    var isCurrentLocation = await IsCurrentLocation(item.ItemID);
                    if (item.IsEnabled && isCurrentLocation == true && Locations.Count > 1)
                    {
                        extraText = "- current";
                    }

                    // Add throws if two location items share an ItemID.
                    idNameList.Add(item.ItemID, item.LocationTitle + extraText);
                }
            }

            return idNameList;
        }



        private Command _confirmPopup;
        public Command ConfirmPopup
        {
            get
            {
                // Created lazily on first read and has no can-execute check, so it can run
                // whenever it is invoked.
                return _confirmPopup ?? (_confirmPopup = new Command(async () =>
                {
                    await ExecuteConfirmPopup();
                }));
            }
        }

        protected async Task ExecuteConfirmPopup()
        {
            try
            {
                var location = Locations.FirstOrDefault(loc => loc.ItemID == SelectedItem.Key);
                await _locationService.ChangeLocationProcedures(ConfirmPopup, CancelPopup);
            }
            catch (OfflineException)
            {
                // When offline, it shows the offline page and then calls HidePopup twice, the same
                // as ExecuteCancelPopup.
                await _navService.ShowOfflinePage();
                await _navService.HidePopup();
                await _navService.HidePopup();
            }
            catch (Exception ex)
            {
                // Any other failure calls HidePopup twice in the same way, logs the exception
                // under a fixed label and shows its message to the user.
                await _navService.HidePopup();
                await _navService.HidePopup();
                _loggingApiService.TrackError("Error Setting Location", ex);
                await _dialogService.ShowMessage(ex.Message, "Error");
            }

        }

        protected override async Task ExecuteCancelPopup()
        {
            await _navService.HidePopup();
            await _navService.HidePopup();
        }

        protected override async Task ExecuteSelecListItem(KeyValuePair<int, string> branch)
        {
            // If no location matches, location is null and reading IsEnabled throws.
            var location = Locations.FirstOrDefault(loc => loc.ItemID == branch.Key);
            // Disabled locations are listed with their extra text, but selecting one does nothing.
            if (location.IsEnabled)
            {
                // The ConfirmPopup passed here is the command whose execution runs
                // ExecuteConfirmPopup and ChangeLocationProcedures.
                await _locationService.ChangeLocation(location, true, ConfirmPopup, CancelPopup, _bagService);
            }

        }


        /// <summary>
        /// This popup always shows its close button.
        /// </summary>
        protected override async Task<bool> SetShowCloseButton()
        {
            return true;
        }
    }
}
