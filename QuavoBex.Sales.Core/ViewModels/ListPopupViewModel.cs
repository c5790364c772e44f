/*
 * A generic popup list over a dictionary that already maps IDs to names. InitCode stores the
 * dictionary in IdNameList, and SetIdNameList hands back that stored dictionary rather than its
 * argument. Selecting an item and cancelling both just close the popup with false. The title and
 * close-button flag are returned from the current Title and ShowCloseButton values.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Core.ServiceInterfaces;

namespace QuavoBex.Sales.Core.ViewModels
{
    public class ListPopupViewModel : BasePopupListViewModel<Dictionary<int, string>>
    {
        public ListPopupViewModel(INavService navService,
                                  IDialogService dialogService,
                                  ILoggingApiService loggingApiService,
                                  IConfigurationDataService configurationDataService,
                                  ILocalStorageService localStorageService)
                                  : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
        }

        protected override async Task InitCode(Dictionary<int, string> idNameList)
        {
            IdNameList = idNameList;
        }

        protected override async Task ExecuteSelecListItem(KeyValuePair<int, string> listItem)
        {
            // Selection takes no action on the item here; like cancel, it only closes the popup
            // with false.
            await _navService.HidePopup(false);
        }

        protected override async Task ExecuteCancelPopup()
        {
            await _navService.HidePopup(false);
        }

        protected override Task<Dictionary<int, string>> SetIdNameList(Dictionary<int, string> idNameList)
        {
            // Returns the stored IdNameList and ignores the parameter, so InitCode must have run
            // first; Task.Run performs this trivial read on the thread pool.
            return Task.Run<Dictionary<int, string>>(() => { return this.IdNameList; });
        }

        protected override async Task<bool> SetShowCloseButton()
        {
            // Returns whatever ShowCloseButton already holds, so a caller sets it before the popup
            // is shown.
            return ShowCloseButton;
        }

        protected override async Task<string> SetTitle()
        {
            return Title;
        }
    }
}
