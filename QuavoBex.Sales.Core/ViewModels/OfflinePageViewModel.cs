/*
 * Holds the user on this page while the device is offline and returns to the previous page once
 * the API answers again. InitCode hides popups and disables going back and the tab bar. It then
 * starts a polling loop without awaiting it. The loop tries a handshake every five seconds and, on
 * success, re-enables back navigation and tabs before going back. It ends once the nav service
 * reports that it can go back.
 */
using System;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.ServiceInterfaces;

namespace QuavoBex.Sales.Core.ViewModels
{
    public class OfflinePageViewModel : BaseViewModel
    {
        IndexTabbedPageViewModel _indexTabbedPageViewModel;

        public OfflinePageViewModel(INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService, ILocalStorageService localStorageService, IndexTabbedPageViewModel indexTabbedPageViewModel)
                : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            _indexTabbedPageViewModel = indexTabbedPageViewModel;
        }
       
        protected override async Task InitCode()
        {
            await _navService.HidePopup(false);
            await _navService.HidePopup(false);

            CanExecuteGoBack = false;
            _navService.CanGoBack = false;
            _indexTabbedPageViewModel.TabsEnabled = false;

            CheckDeviceIsOnline();
        }

        private async Task CheckDeviceIsOnline()
        {

            do
            {
                // The delay comes before the handshake, so the first check happens five seconds
                // after the page opens.
                await Task.Delay(5000);

                try
                {
                    await _configurationDataService.ShakeApiHands();

                    CanExecuteGoBack = true;
                    _navService.CanGoBack = true;
                    _indexTabbedPageViewModel.TabsEnabled = true;

                    await _navService.GoBack(true);
                }
                catch (Exception)
                {
                    // Offline or any other failed handshake, such as a server error: try again.
                }

            } while (!_navService.CanGoBack);
        }
    }
}
