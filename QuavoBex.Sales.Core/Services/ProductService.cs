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
    public class ProductService : IProductService
    {
        INavService _navService;
        IDialogService _dialogService;
        IConfigurationDataService _configurationDataService;
        ILocalStorageService _localStorageService;
        ISalesChannelService _salesChannelService;
        IBagService _bagService;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProductService"/> class.
        /// </summary>
        /// <param name="navService">Nav service.</param>
        /// <param name="dialogService">Dialog service.</param>
        /// <param name="configurationDataService">Configuration data service.</param>
        /// <param name="localStorageService">Local storage service.</param>
        /// <param name="salesChannelService">Sales channel service.</param>
        /// <param name="bagService">Bag service.</param>
        public ProductService(INavService navService, IDialogService dialogService, IConfigurationDataService configurationDataService, ILocalStorageService localStorageService, ISalesChannelService salesChannelService, IBagService bagService)
        {
            _navService = navService;
            _dialogService = dialogService;
            _configurationDataService = configurationDataService;
            _localStorageService = localStorageService;
            _salesChannelService = salesChannelService;
            _bagService = bagService;
        }

        /// <summary>
        /// Navigates to product page.
        /// </summary>
        /// <returns>The to product page.</returns>
        /// <param name="productID">Product I.</param>
        public async Task NavigateToProductPage(int productID)
        {
            // Only OfflineException is caught here; any other failure from storage, configuration
            // or dialogs propagates to the caller.
            try
            {
                //Get current sales channel ID.
                int currentSalesChannelID = await _localStorageService.GetData<int>(DataName.SalesChannelID);

                //Get product sales channels.
                List<SalesChannel> productSalesChannelList = await _configurationDataService.GetProductSalesChannels(productID);

                //Get bag data.
                BagUIModel bag = await _localStorageService.GetData<BagUIModel>(DataName.Bag);

                // A null or empty channel list ends the flow with a notice, so the Any checks
                // below never run on null.
                if (productSalesChannelList == null || productSalesChannelList.Count == 0)
                {
                    await _dialogService.ShowMessage("Product isn't available at the moment!", "Notice");
                    return;
                }

                // Membership in the current channel is tested first, so the two popup branches
                // below only run when the product is not offered there; their repeated negative
                // check is then always true.
                if (productSalesChannelList.Any(x => x.SalesChannelID == currentSalesChannelID)) //Check if this product is assigned to the current sales channel.
                {
                    await GetProductMenuItemsAndExuteNavigation(productID);
                }

                else if (bag.HasItems && !productSalesChannelList.Any(x => x.SalesChannelID == currentSalesChannelID)) //Check if there are items in the bag and this product is not assigned to the current sales channel.
                {
                    // forceMessage is true only when the bag already holds items, so the channel
                    // popup shows its warning before the shopper switches channel away from a
                    // non-empty bag.
                    await _salesChannelService.SelectSalesChannelPopup(productSalesChannelList, forceMessage: true, async () =>
                    {
                        // The callback reruns the menu item lookup after the popup closes, reading
                        // the sales channel ID from storage again rather than using the one
                        // captured above.
                        await GetProductMenuItemsAndExuteNavigation(productID);
                    });
                }

                else
                {
                    //Ask the user to choose a sales channel from the ones that the prodct is assigned to.
                    await _salesChannelService.SelectSalesChannelPopup(productSalesChannelList, forceMessage: false, async () =>
                    {
                        await GetProductMenuItemsAndExuteNavigation(productID);
                    });
                }
            }
            catch (OfflineException)
            {
                await _navService.ShowOfflinePage();
            }
        }

        /// <summary>
        /// Gets the product menu items and exute navigation.
        /// </summary>
        /// <returns>The product menu items and exute navigation.</returns>
        /// <param name="productID">Product I.</param>
        public async Task GetProductMenuItemsAndExuteNavigation(int productID)
        {
            try
            {
                //Get current sales channel ID.
                int currentSalesChannelID = await _localStorageService.GetData<int>(DataName.SalesChannelID);

                // Menu items are requested for the product within the current sales channel only,
                // so the same product can yield different items on different channels.
                List<MenuItem> productMenuItemList = await _configurationDataService.GetProductMenuItems(productID, currentSalesChannelID);

                if (productMenuItemList == null || productMenuItemList.Count == 0)
                {
                    await _dialogService.ShowMessage("Product isn't available at the moment!", "Notice");
                    return;
                }

                //Select the first item.
                await NavigateToMenuItemPage(productMenuItemList.FirstOrDefault().MenuItemID);
                //close StoreSelect popup.
                await _navService.HidePopup(false);
            }
            catch (OfflineException)
            {
                await _navService.ShowOfflinePage();
            }
        }

        /// <summary>
        /// Navigates to menu item page.
        /// </summary>
        /// <returns>The to menu item page.</returns>
        /// <param name="menuItemID">Menu item I.</param>
        public async Task NavigateToMenuItemPage(int menuItemID)
        {
            try
            {
                //Get current sales channel ID.
                int currentSalesChannelID = await _localStorageService.GetData<int>(DataName.SalesChannelID);

                //Get item sales channels.
                List<SalesChannel> itemSalesChannelList = await _configurationDataService.GetMenuItemSalesChannels(menuItemID);

                //Get bag data.
                BagUIModel bag = await _localStorageService.GetData<BagUIModel>(DataName.Bag);

                //Get current branch ID.
                int currentBranchID = await _localStorageService.GetData<int>(DataName.BranchID);

                if (itemSalesChannelList == null || itemSalesChannelList.Count == 0)
                {
                    await _dialogService.ShowMessage("Item isn't available at the moment!", "Notice");
                    return;
                }

                // Details open directly only when the item is offered on the current channel and a
                // branch is chosen, meaning a branch ID above zero.
                if (itemSalesChannelList.Any(x => x.SalesChannelID == currentSalesChannelID) && currentBranchID > 0) //Check if this item is assigned to the current sales channel.
                {
                    await _navService.NavigateTo<ProductDetailsPageViewModel, int>(menuItemID, true);
                }

                else if (itemSalesChannelList.Any(x => x.SalesChannelID == currentSalesChannelID) && currentBranchID <= 0) //Check if this item is assigned to the current sales channel, and the branch is not selected
                {
                    // This cannot be null, because the branch condition above has just confirmed a
                    // matching channel exists.
                    SalesChannel itemSalesChannel = itemSalesChannelList.FirstOrDefault(x => x.SalesChannelID == currentSalesChannelID);

                    //Ask the user to select a branch for the current sales channel.
                    _navService.IsPopUpInUse = true;

                    // Navigation to the details page is deferred until the branch popup closes.
                    await _salesChannelService.SelectBranchPopup(itemSalesChannel, onCloseActions: async () =>
                    {
                        await _navService.NavigateTo<ProductDetailsPageViewModel, int>(menuItemID, true);
                    });
                }

                else if (bag.HasItems && !itemSalesChannelList.Any(x => x.SalesChannelID == currentSalesChannelID) && !_navService.IsPopUpInUse) //Check if there are items in the bag and this item is not assigned to the current sales channel.
                {
                    _navService.IsPopUpInUse = true;

                    await _salesChannelService.SelectSalesChannelPopup(itemSalesChannelList, forceMessage: true, onCloseActions: async () =>
                    {
                        await _navService.NavigateTo<ProductDetailsPageViewModel, int>(menuItemID, true);
                    });
                }

                else
                {
                    // Nothing in this method resets IsPopUpInUse, so the popup service or nav
                    // service must clear it or later calls will keep skipping this popup.
                    if (!_navService.IsPopUpInUse)
                    {
                        _navService.IsPopUpInUse = true;
                        //Ask the user to choose a sales channel from the ones that the item is assigned to.
                        await _salesChannelService.SelectSalesChannelPopup(itemSalesChannelList, forceMessage: false, onCloseActions: async () =>
                        {
                            await _navService.NavigateTo<ProductDetailsPageViewModel, int>(menuItemID, true);
                        });
                    }
                }
            }
            catch (OfflineException)
            {
                await _navService.ShowOfflinePage();
            }
        }
    }
}
