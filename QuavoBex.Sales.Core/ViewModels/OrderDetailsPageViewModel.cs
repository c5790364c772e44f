/*
 * Shows one past order passed in at navigation. InitCode stores it in Bag and raises the change,
 * and OrderListItems reads the order's lines from Bag each time it is read.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Core.ViewModels
{
    /// <summary>
    /// One of the customer's past orders.
    /// </summary>
    public class OrderDetailsPageViewModel : BaseViewModel<BagUIModel>
    {
        public OrderDetailsPageViewModel(INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService, ILocalStorageService localStorageService)
            : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
        }

        protected override Task InitCode(BagUIModel order)
        {
            Bag = order;
            // Bag has a plain auto-property setter, so its change notification has to be raised
            // here by hand.
            OnPropertyChanged(nameof(Bag));
            return Task.CompletedTask;
        }

        public BagUIModel Bag { get; private set; }

        /// <summary>
        /// Null until InitCode has run, and raises no change notification of its own.
        /// </summary>
        public IEnumerable<BagOrderItemUIModel> OrderListItems => Bag?.BagOrderItems;
    }
}
