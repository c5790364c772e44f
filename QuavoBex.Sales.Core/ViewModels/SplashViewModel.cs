/*
 * Decides where the app goes once the splash video ends. InitCode reads the stored country ID and
 * the HideLandingPage setting into a flag. The video-finished command then opens the tabbed index
 * page if that flag is set, and the landing page otherwise. The command only reads the flag, so
 * InitCode has to finish before the command runs. If navigation fails, the app falls back to the
 * landing page.
 */
using System;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Core.UIEnums;

namespace QuavoBex.Sales.Core.ViewModels
{
    public class SplashViewModel : BaseViewModel
    {
        private ILocationService _locationService;
        private bool _hideLandingPage;
        byte _countryID;

        public bool isAppUsedByPhone { get; set; } = true;

        public SplashViewModel(
            INavService navService
            , IDialogService dialogService
            , ILoggingApiService loggingApiService
            , IConfigurationDataService configurationDataService
            , ILocalStorageService localStorageService
            , ILocationService locationService
            ) : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            _locationService = locationService;
        }

        protected override async Task InitCode()
        {
            try
            {
                // A missing or unparsable setting leaves the flag false, so the landing page is
                // shown unless the country check below says otherwise. The country is read first,
                // so a failed settings request still finds it.
                _countryID = await _localStorageService.GetData<byte>(DataName.CountryID);
                bool.TryParse(await _configurationDataService.GetSettingsValueBySystemId(SettingNameEnum.HideLandingPage.ToString()), out _hideLandingPage);
                if (_hideLandingPage == false)
                {
                    // A nonzero stored country also hides the landing page. For example, a stored
                    // ID of 3 sets the flag to true, while 0 leaves it false and the landing page
                    // is shown.
                    _hideLandingPage = _countryID != 0;
                }
            }
            catch (Exception exc)
            {
                _loggingApiService.TrackError($"{nameof(SplashViewModel)} init exception: {exc.Message}", exc);
                // Same country rule as the normal path. If the country read itself threw,
                // _countryID keeps its earlier value, which is 0 on a fresh instance, so the
                // landing page is shown.
                _hideLandingPage = _countryID != 0;
            }
        }

        private Command _videoFinishedPlayingCmd;
        public async Task ExecuteVideoFinishedPlayingCmd()
        {
            IsBusy = true;

            try
            {
                // The flag is only ever set by InitCode, so before InitCode runs it is false and
                // the landing page is chosen.
                if (_hideLandingPage)
                {
                    await _navService.NavigateTo<IndexTabbedPageViewModel>(true);
                }
                else
                {
                    await _navService.NavigateTo<LandingPageViewModel>(true);
                }
            }
            catch (Exception exc)
            {
                _loggingApiService.TrackError($"{nameof(ExecuteVideoFinishedPlayingCmd)} init exception: {exc.Message}", exc);
                await _navService.NavigateTo<LandingPageViewModel>(true); // fallback        
            }
            
            IsBusy = false;
        }

        /// <summary>
        /// Created on first access and then cached, so bindings always get the same Command
        /// instance.
        /// </summary>
        public Command VideoFinishedPlayingCmd => _videoFinishedPlayingCmd ??
            (
                _videoFinishedPlayingCmd = new Command(async () =>
                {
                    await ExecuteVideoFinishedPlayingCmd();
                })
            );      
    }
}
