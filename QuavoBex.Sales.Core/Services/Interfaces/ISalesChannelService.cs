/*
 * Declares how the active sales channel changes, either from a SalesChannel or from a
 * HomeListItemUIModel, with a flag for navigating afterwards. It also declares popups for choosing
 * a channel or a branch, and a settable OnSalesChannelChanged callback.
 */
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.UIModels;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace QuavoBex.Sales.Core.Services.Interfaces
{
    public interface ISalesChannelService : ICoreService
    {
        Task ChangeSalesChannel(SalesChannel newSalesChannel, bool navigateAfterChange);
        Task ChangeSalesChannel(HomeListItemUIModel newHomeListItemUI, bool navigateAfterChange);
        /// <summary>
        /// onCloseActions runs once a channel is picked. forceMessage adds a warning to the
        /// popup.
        /// </summary>
        Task SelectSalesChannelPopup(IEnumerable<SalesChannel> salesChannels, bool forceMessage = false, Action onCloseActions = null);
        /// <summary>
        /// Like the channel popup, onCloseActions here is optional and defaults to null.
        /// </summary>
        Task SelectBranchPopup(SalesChannel salesChannel, Action onCloseActions = null);
        Action OnSalesChannelChanged { get; set; }
    }
}
