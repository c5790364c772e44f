/*
 * Shows a popup listing sales channels by name and acts on the one the user picks. InitCode stores
 * the channel list and an optional callback from the parameter tuple. SetIdNameList turns that
 * stored list into ID-to-name entries for the list. ExecuteSelecListItem then either passes the
 * picked ID to the callback or switches the sales channel itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Core.ServiceInterfaces;

namespace QuavoBex.Sales.Core.ViewModels
{
    public class SalesChannelListPopupViewModel: BasePopupListViewModel<Tuple<List<SalesChannel>, Action<int>>>
    {
        ISalesChannelService _salesChannelService;
        IBagService _bagService;
        public SalesChannelListPopupViewModel(INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService, IConfigurationDataService configurationDataService,ILocalStorageService localStorageService, ISalesChannelService salesChannelService,IBagService bagService) 
            : base(navService, dialogService , loggingApiService, configurationDataService, localStorageService)
        {
            _salesChannelService = salesChannelService;
            _bagService = bagService;
        }
        protected override async Task ExecuteCancelPopup()
        {
            await _navService.HidePopup(false);
        }

        /// <summary>
        /// With a callback, only the chosen SalesChannelID is passed on, and this method does not
        /// hide the popup. Without a callback, the bag is emptied first, then the matching channel
        /// from the stored list becomes the sales channel, and the popup is hidden.
        /// </summary>
        protected override async Task ExecuteSelecListItem(KeyValuePair<int, string> listItem)
        {
            if(SelectChannelAction != null)
            {
                SelectChannelAction?.Invoke(listItem.Key);
            }
            else
            {
                await _bagService.ClearBag();
                await _salesChannelService.ChangeSalesChannel(SalesChannels.FirstOrDefault(x => x.SalesChannelID == listItem.Key), false);
                await _navService.HidePopup(false);
            }
           
        }

        List<SalesChannel> SalesChannels = null;
        Action<int> SelectChannelAction = null;
        protected override async Task InitCode(Tuple<List<SalesChannel>, Action<int>> parameter)
        {
            SalesChannels = parameter.Item1;
            SelectChannelAction = parameter.Item2;
        }

        protected override async Task<Dictionary<int, string>> SetIdNameList(Tuple<List<SalesChannel>, Action<int>> parameter)
        {
            // This reads the field set in InitCode rather than the parameter, so InitCode must
            // have run first. ToDictionary throws if two channels share a SalesChannelID.
            return SalesChannels.ToDictionary(x => x.SalesChannelID, y => y.ChannelName);
        }

        protected override async Task<bool> SetShowCloseButton()
        {
            return true;
        }
    }
}
