/*
 * Switches the customer's sales channel and drives the popups for choosing a channel or a branch.
 * ChangeSalesChannel is the core step: it empties the bag when the channel id differs from the
 * stored one, stores the id, name and type, raises OnSalesChannelChanged and can navigate to the
 * locations page. The popup methods call it, one from the pick callback and one before opening its
 * popup. Their onCloseActions run after the change, or once the branch popup closes.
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
using QuavoBex.Sales.Core.ViewModels;

namespace QuavoBex.Sales.Core.Services
{
    /// <summary>
    /// Keeps the sales channel the customer orders through. Another channel empties the bag,
    /// since prices and items differ between channels.
    /// </summary>
    public class SalesChannelService : CoreServices, ISalesChannelService
    {
        private readonly IBagService _bagService;

        public SalesChannelService(INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService, ILocalStorageService localStorageService, Globals globals, IBagService bagService)
            : base(navService, localStorageService, configurationDataService, loggingApiService, dialogService, globals)
        {
            _bagService = bagService;
        }

        /// <summary>
        /// Raised after the new channel's values are stored, even when the channel id is unchanged.
        /// </summary>
        public Action OnSalesChannelChanged { get; set; }

        public async Task ChangeSalesChannel(SalesChannel newSalesChannel, bool navigateAfterChange)
        {
            // Because the comparison is against the stored id, picking the same channel again
            // keeps the bag.
            if (newSalesChannel.SalesChannelID != await LocalStorageService.GetData<int>(DataName.SalesChannelID))
            {
                await _bagService.ClearBag();
            }

            // These values are stored whether or not the channel changed, so a repeat pick
            // refreshes the name and type.
            await LocalStorageService.SetData(DataName.SalesChannelID, newSalesChannel.SalesChannelID);
            await LocalStorageService.SetData(DataName.SalesChannelName, newSalesChannel.ChannelName);
            await LocalStorageService.SetData(DataName.SalesChannelType, newSalesChannel.SalesChannelTypeID);
            OnSalesChannelChanged?.Invoke();

            if (navigateAfterChange)
            {
                await NavService.NavigateTo<LocationsViewModel>(true);
            }
        }

        public Task ChangeSalesChannel(HomeListItemUIModel newHomeListItemUI, bool navigateAfterChange)
        {
            // ItemID becomes the channel id and the main button text becomes its name.
            return ChangeSalesChannel(new SalesChannel
            {
                SalesChannelID = newHomeListItemUI.ItemID,
                ChannelName = newHomeListItemUI.ItemBtnMainText,
                SalesChannelTypeID = newHomeListItemUI.SalesChannelTypeID
            }, navigateAfterChange);
        }

        /// <summary>
        /// Lets the customer pick one of the channels; the pick changes the channel and then runs
        /// onCloseActions. With forceMessage the customer is first told that the bag will be
        /// emptied.
        /// </summary>
        public async Task SelectSalesChannelPopup(IEnumerable<SalesChannel> salesChannels, bool forceMessage = false, Action onCloseActions = null)
        {
            // The list is materialized once, so the popup and the pick callback use the same
            // channels.
            var channels = salesChannels.ToList();
            // As an Action<int> this lambda is async void, so it runs after
            // SelectSalesChannelPopup has returned. First throws if the picked id is not in the
            // list.
            Action<int> select = async salesChannelID =>
            {
                await NavService.HidePopup();
                await ChangeSalesChannel(channels.First(c => c.SalesChannelID == salesChannelID), false);
                onCloseActions?.Invoke();
            };

            if (forceMessage)
            {
                // Shown before the list, because the pick may then empty the bag.
                await DialogService.ShowMessage("This item is sold on another sales channel. Changing the channel empties your bag.", "Sales channel");
            }
            await NavService.PopupList<SalesChannelListPopupViewModel, Tuple<List<SalesChannel>, Action<int>>>(Tuple.Create(channels, select), true);
        }

        /// <summary>
        /// Switches to the channel, then lets the customer pick a branch that serves it;
        /// onCloseActions runs once that popup has closed.
        /// </summary>
        public async Task SelectBranchPopup(SalesChannel salesChannel, Action onCloseActions = null)
        {
            // The channel changes before the branch popup opens, so the bag may already be emptied
            // even if no branch is picked.
            await ChangeSalesChannel(salesChannel, false);
            // Set to null first so the lambda can refer to itself when it unsubscribes.
            Action<bool> popupClosed = null;
            popupClosed = inUse =>
            {
                // Only a false value, when no popup is in use, unsubscribes, so onCloseActions
                // runs once.
                if (!inUse)
                {
                    NavService.PopupHandler -= popupClosed;
                    onCloseActions?.Invoke();
                }
            };
            // Subscribed before the popup opens, so its closing is not missed.
            NavService.PopupHandler += popupClosed;
            await NavService.Popup<LocationListPopupViewModel>();
        }
    }
}
