/*
 * Adds or removes a product variant from the current customer's wishlist, but only for a customer
 * who has signed in. It reads the stored CustomerID from local storage. A positive ID is passed to
 * the configuration data service, and that call's result is returned. Any other ID shows a popup
 * inviting the user to create an account and returns false. Only the navigation, configuration and
 * storage services are set. DialogService, LoggingApiService and Globals always return null.
 */
using System;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Core.ServiceInterfaces;

namespace QuavoBex.Sales.Core.Services
{
    public class WishlistService : IWishlistService
    {
        private INavService _navService;
        private IConfigurationDataService _configurationDataService;
        private ILocalStorageService _localStorageService;

        public INavService NavService => _navService;

        public IDialogService DialogService => null;

        public ILoggingApiService LoggingApiService => null;

        public IConfigurationDataService ConfigurationDataService => _configurationDataService;

        public ILocalStorageService LocalStorageService => _localStorageService;

        public Globals Globals => null;

        public WishlistService(INavService navService, IConfigurationDataService configurationDataService, ILocalStorageService localStorageService)
        {
            _navService = navService;
            _configurationDataService = configurationDataService;
            _localStorageService = localStorageService;
        }

        public async Task<bool> SetCustomerWishlist(int productVariantID, bool addedToWishlist, Command confirmCommand = null, Command cancelCommand = null)
        {
            // The stored customer ID decides the path: any value of zero or below is treated as no
            // account.
            var customerID = await _localStorageService.GetData<int>(DataName.CustomerID);

            if (customerID > 0)
            {
                return await _configurationDataService.SetCustomerFavourite(productVariantID, customerID, addedToWishlist);
            }
            else
            {
                // Passes the caller's confirm and cancel commands through to the popup, so the
                // actions taken after "Create an account" or "back" come from the caller.
                await _navService.PopupDialog("Wishlist", "Create an account to start your Wishlist.", FontAwesomeIconTypes.Heart, "Create an account", confirmCommand, null, "back", cancelCommand);                
            }

            return false;
        }      
    }
}
