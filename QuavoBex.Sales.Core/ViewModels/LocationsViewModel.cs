/*
 * Drives the ordering-start page in steps that depend on one another. GetOnlineOrderingBasicData
 * fills SalesChannelList and restores a stored channel. CmdItemSelect sets SelectedSalesChannelID
 * and switches the channel through the sales channel service. CmdNearestGeoLocation turns a
 * postcode or the device's position into coordinates and asks the configuration data service for
 * that channel's nearest branches. ExecuteSetLocation hands the chosen branch to the location
 * service before leaving for the menu or going back. Locations and PostCodeInputStateMsg are
 * shared by these steps: choosing a channel clears both, and each search replaces them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Core.ViewModels
{
    /// <summary>
    /// The locations page: choose how to order, find the nearest branches by postcode or by the
    /// device's position, and choose one, which leads to its menu.
    /// </summary>
    public class LocationsViewModel : BaseViewModel
    {
        protected readonly IBrowserService _browserService;
        protected readonly IPostcodeLookupService _postcodeLookupService;
        protected readonly IEnvironmentInfoService _environmentInfoService;
        protected readonly ILocationService _locationService;
        protected readonly IBagService _bagService;
        protected readonly IAccountService _accountService;
        protected readonly ISalesChannelService _salesChannelService;

        /// <summary>
        /// True when the page is reached while placing an order rather than from the start; the
        /// chosen branch then leads back instead of to the menu.
        /// </summary>
        protected bool _isInSalesProcess;

        public LocationsViewModel(INavService navService, IDialogService dialogService, IBrowserService browserService, ILoggingApiService loggingApiService, IPostcodeLookupService postcodeLookupService,
                                  IConfigurationDataService configurationDataService, ILocalStorageService localStorageService, IEnvironmentInfoService environmentInfoService, ILocationService locationService, IBagService bagService, IAccountService accountService,
                                  IEnvironmentInfoService infoService, ISalesChannelService salesChannelService)
            : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            _browserService = browserService;
            _postcodeLookupService = postcodeLookupService;
            _environmentInfoService = environmentInfoService;
            _locationService = locationService;
            _bagService = bagService;
            _accountService = accountService;
            _salesChannelService = salesChannelService;
        }

        /// <summary>
        /// Fixed captions for the view, returned as literals rather than read from settings.
        /// </summary>
        public string HomePageWelcomingMsg => "Order online";
        public string ShopLabelText => "How would you like to order?";
        public string LocationSearchButtonText => "Find your nearest store";

        private bool _backArrowVisible;
        /// <summary>
        /// Like the other notifying properties here, each set raises a change notification, even
        /// when the value is the same.
        /// </summary>
        public bool BackArrowVisible
        {
            get => _backArrowVisible;
            set
            {
                _backArrowVisible = value;
                OnPropertyChanged(nameof(BackArrowVisible));
            }
        }

        private IEnumerable<SalesChannel> _salesChannelList;
        public IEnumerable<SalesChannel> SalesChannelList
        {
            get => _salesChannelList;
            set
            {
                _salesChannelList = value;
                OnPropertyChanged(nameof(SalesChannelList));
            }
        }

        /// <summary>
        /// The chosen sales channel's id; 0 until one is chosen.
        /// </summary>
        public int SelectedSalesChannelID { get; private set; }

        private List<LocationListItemUIModel> _locations;
        public List<LocationListItemUIModel> Locations
        {
            get => _locations;
            set
            {
                _locations = value;
                OnPropertyChanged(nameof(Locations));
            }
        }

        private string _postCodeInputStateMsg;
        public string PostCodeInputStateMsg
        {
            get => _postCodeInputStateMsg;
            set
            {
                _postCodeInputStateMsg = value;
                OnPropertyChanged(nameof(PostCodeInputStateMsg));
            }
        }

        /// <summary>
        /// Loads the visible sales channels of the shop's country and picks up a channel chosen
        /// earlier.
        /// </summary>
        public async Task GetOnlineOrderingBasicData()
        {
            IsBusy = true;
            try
            {
                // The stored country is read first because the channel filter below compares
                // against it.
                var countryID = await _localStorageService.GetData<byte>(DataName.CountryID);
                // Keeps channels with no country or the stored country and drops those whose
                // Visible is Hidden or ShopPage, ordered by Position. ToList runs the query once,
                // so the later Any and First calls do not run it again.
                SalesChannelList = (await _configurationDataService.GetSalesChannelBySystemID())
                    .Where(c => (c.CountryID == null || c.CountryID == countryID) && c.Visible != SalesChannelVisibility.Hidden && c.Visible != SalesChannelVisibility.ShopPage)
                    .OrderBy(c => c.Position)
                    .ToList();
                var salesChannelID = await _localStorageService.GetData<int>(DataName.SalesChannelID);
                // A stored id is kept only if that channel passed the filter. For example, a
                // stored 7 whose channel is hidden gives 0, and the search then runs with channel
                // 0 until the customer picks one.
                SelectedSalesChannelID = SalesChannelList.Any(c => c.SalesChannelID == salesChannelID) ? salesChannelID : 0;
            }
            catch (OfflineException)
            {
                await _navService.ShowOfflinePage();
            }
            catch (Exception ex)
            {
                _loggingApiService.TrackError("Error loading the sales channels", ex);
                await _dialogService.ShowError(ex, "Error", "OK", null);
            }
            finally
            {
                // Runs on success, offline and error paths alike, so the busy indicator is
                // switched off after each of them.
                IsBusy = false;
            }
        }

        private Command<int> _cmdItemSelect;
        /// <summary>
        /// Created on first access and then reused, so every binding gets the same command
        /// instance.
        /// </summary>
        public Command<int> CmdItemSelect => _cmdItemSelect ?? (_cmdItemSelect = new Command<int>(async salesChannelID => await ExecuteItemSelect(salesChannelID)));

        /// <summary>
        /// Results and messages from a search under the previous channel are cleared before
        /// switching, so branches of another channel can't be chosen.
        /// </summary>
        private async Task ExecuteItemSelect(int salesChannelID)
        {
            SelectedSalesChannelID = salesChannelID;
            Locations = null;
            PostCodeInputStateMsg = null;
            try
            {
                // First throws if the id is not in SalesChannelList, and that lands in the general
                // catch and is shown as an error. SelectedSalesChannelID has already been set by
                // then and is not put back.
                await _salesChannelService.ChangeSalesChannel(SalesChannelList.First(c => c.SalesChannelID == salesChannelID), false);
            }
            catch (Exception ex)
            {
                _loggingApiService.TrackError("Error choosing the sales channel", ex);
                await _dialogService.ShowError(ex, "Error", "OK", null);
            }
        }

        private Command<string> _cmdNearestGeoLocation;

        /// <summary>
        /// Lists the chosen channel's branches nearest the postcode given, or, for an empty
        /// string, nearest the device's position.
        /// </summary>
        public Command<string> CmdNearestGeoLocation => _cmdNearestGeoLocation ?? (_cmdNearestGeoLocation = new Command<string>(async postcode => await ExecuteNearestGeoLocation(postcode)));

        private async Task ExecuteNearestGeoLocation(string postcode)
        {
            PostCodeInputStateMsg = null;
            // Null and whitespace-only input get the prompt, and the empty string means "use the
            // device's position". For example, "" goes to the position lookup, "   " gets the
            // prompt, and a postcode with spaces around it is trimmed before lookup.
            if (postcode == null || (postcode.Length > 0 && string.IsNullOrWhiteSpace(postcode)))
            {
                PostCodeInputStateMsg = "Please enter your postcode";
                return;
            }

            IsBusy = true;
            try
            {
                GeoCoords coords;
                if (postcode.Length == 0)
                {
                    // Asks for medium accuracy with a 10-second limit. A null result or any result
                    // other than Success clears the list and asks for a postcode instead.
                    coords = await _environmentInfoService.GetGeoCoordinates(GeoCoordsAccuracy.Medium, TimeSpan.FromSeconds(10));
                    if (coords?.Result != GeoCoordResult.Success)
                    {
                        Locations = null;
                        PostCodeInputStateMsg = "We could not get your location. Please enter your postcode.";
                        return;
                    }
                }
                else
                {
                    coords = await _postcodeLookupService.GetPostcodeGeoCoords(postcode.Trim());
                    // A missing or unsuccessful postcode lookup clears earlier results, so stale
                    // branches are not left on screen.
                    if (coords == null || coords.Result != GeoCoordResult.Success)
                    {
                        Locations = null;
                        PostCodeInputStateMsg = "We could not find that postcode. Please check it and try again.";
                        return;
                    }
                }

                // The country is read again at search time rather than reused from loading.
                var countryID = await _localStorageService.GetData<byte>(DataName.CountryID);
                // SelectedSalesChannelID is passed as it stands, which may be 0 if no channel was
                // chosen or restored.
                Locations = await _configurationDataService.GetNearestLocations(SelectedSalesChannelID, countryID, coords.Latitude, coords.Longitude);
                // Locations keeps what the service returned, null or empty, and the message
                // explains the empty list.
                if (Locations == null || Locations.Count == 0)
                {
                    PostCodeInputStateMsg = "There are no stores for this way of ordering yet.";
                }
            }
            catch (OfflineException)
            {
                await _navService.ShowOfflinePage();
            }
            catch (Exception ex)
            {
                _loggingApiService.TrackError("Error finding the nearest stores", ex);
                await _dialogService.ShowError(ex, "Error", "OK", null);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Makes the branch the customer's location, asking first if that empties the bag, then
        /// goes on to its menu.
        /// </summary>
        public async Task ExecuteSetLocation(int itemID)
        {
            // The branch is looked up only among the current search results. An id not among them,
            // or no results at all, makes the method return without doing anything.
            var location = Locations?.FirstOrDefault(l => l.ItemID == itemID);
            if (location == null)
            {
                return;
            }

            try
            {
                // confirm runs ChangeLocationProcedures with nulls and then leaves for the menu,
                // while cancel only hides the popup. Whether either of them runs is decided inside
                // ChangeLocation.
                var confirm = new Command(async () =>
                {
                    await _locationService.ChangeLocationProcedures(null, null);
                    await LeaveForMenu();
                });
                var cancel = new Command(async () => await _navService.HidePopup());
                await _locationService.ChangeLocation(location, true, confirm, cancel, _bagService);

                // If the stored branch id already matches once ChangeLocation returns, the change
                // took effect without the confirm popup, so the page leaves at once. Otherwise
                // leaving is left to the confirm command.
                if (await _localStorageService.GetData<int>(DataName.BranchID) == location.ItemID)
                {
                    await LeaveForMenu();
                }
            }
            catch (OfflineException)
            {
                await _navService.ShowOfflinePage();
            }
            catch (Exception ex)
            {
                _loggingApiService.TrackError("Error setting the location", ex);
                await _dialogService.ShowError(ex, "Error", "OK", null);
            }
        }

        private async Task LeaveForMenu()
        {
            // Inside an ordering flow the page goes back to where the customer came from.
            // Otherwise it opens the menu with no categories passed and the true flag handed to
            // NavigateTo.
            if (_isInSalesProcess)
            {
                await _navService.GoBack();
            }
            else
            {
                await _navService.NavigateTo<ProductListViewModel, List<HeaderCategoriesListItemUIModel>>(null, true);
            }
        }
    }
}
