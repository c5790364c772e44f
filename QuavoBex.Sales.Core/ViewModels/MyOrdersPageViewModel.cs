/*
 * Loads the signed-in customer's orders when the page initialises and opens one on demand.
 * InitCode reads the stored customer id and fetches that customer's orders. CmdShowOrder stores
 * the chosen order and then navigates to the order details page, also passing the order as its
 * parameter.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Core.ViewModels
{
    /// <summary>
    /// The signed-in customer's placed orders, newest first; one opens with its lines and totals.
    /// </summary>
    public class MyOrdersPageViewModel : BaseViewModel
    {
        public MyOrdersPageViewModel(INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService, ILocalStorageService localStorageService)
            : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
        }

        protected override async Task InitCode()
        {
            IsBusy = true;
            try
            {
                var customerID = await _localStorageService.GetData<int>(DataName.CustomerID);
                // A stored customer id of 0 or less gives an empty list without calling the
                // service.
                Orders = customerID > 0 ? await _configurationDataService.GetCustomerOrders(customerID) : new List<BagUIModel>();
            }
            catch (OfflineException)
            {
                await _navService.ShowOfflinePage();
            }
            IsBusy = false;
        }

        public IEnumerable<BagUIModel> Orders { get; private set; }

        private Command<BagUIModel> _cmdShowOrder;

        /// <summary>
        /// The order details page reads the order it shows from storage.
        /// </summary>
        public Command<BagUIModel> CmdShowOrder => _cmdShowOrder ?? (_cmdShowOrder = new Command<BagUIModel>(async order =>
        {
            // Stored under BagData before navigating, so the order is in storage by the time the
            // details page opens.
            await _localStorageService.SetData(DataName.BagData, order);
            await _navService.NavigateTo<OrderDetailsPageViewModel, BagUIModel>(order, true);
        }));
    }
}
