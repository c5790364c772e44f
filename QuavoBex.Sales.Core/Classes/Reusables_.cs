/*
 * Bundles five services and a Globals instance given to the constructor, and offers one shared
 * wishlist action. It reads the customer ID from local storage; a positive ID goes to the
 * configuration data service to set or clear the favourite, otherwise the navigation service shows
 * a sign-up dialog wired to the caller's commands.
 */
using Newtonsoft.Json;
using System;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.ViewModels;

namespace QuavoBex.Sales.Core.Classes
{
	/// <summary>
	/// provide shared functions for services and repositories
	/// </summary>
	public class Reusables_
	{
		#region [ Private Props ] 
		private INavService _navService;
		private IDialogService _dialogService;
		private ILoggingApiService _loggingApiService;
		private IConfigurationDataService _configurationDataService;
		private ILocalStorageService _localStorageService;
		private Globals _globals;
		#endregion [ Private Props ] 

		public Reusables_(INavService navService,
			IDialogService dialogService,
			ILoggingApiService loggingApiService,
			IConfigurationDataService configurationDataService,
			ILocalStorageService localStorageService,
			Globals globals)
		{
			_navService = navService;
			_dialogService = dialogService;
			_loggingApiService = loggingApiService;
			_configurationDataService = configurationDataService;
			_localStorageService = localStorageService;
			_globals = globals;
		}

		#region [ Public Methods ] 

		/// <summary>
		/// Returns the favourite update's result, or false whenever the sign-up dialog is shown
		/// instead.
		/// </summary>
		public async Task<bool> SetCustomerWishlist(int productVariantID, bool addedToWishlist,
														Command confirmCommand = null,
														Command cancelCommand = null)
		{
			bool result = false;

			int customerID = await _localStorageService.GetData<int>(DataName.CustomerID);

			// Zero and negative IDs both count as signed out and lead to the dialog.
			if (customerID > 0)
				result = await _configurationDataService
							.SetCustomerFavourite(productVariantID, customerID, addedToWishlist);
			else
				await _navService
						.PopupDialog("Wishlist",
										"Create an account to start your Wishlist.",
										FontAwesomeIconTypes.Heart,
										"Create an account",
										confirmCommand, null, "back", cancelCommand);
			return result;
		}

		#endregion [ Public Methods ] 

	}
}
