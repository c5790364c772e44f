/*
 * Edit form for a single loyalty scheme. InitCode loads the scheme for a positive id, or starts a
 * blank one, and binds an EditContext to it. Submit requires a name, then updates when the id is
 * positive or inserts with the current system id. Success navigates to the scheme list; failure
 * sets a danger alert.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.Client.Common.Services;

namespace QuavoBex.Sales.Web.Client.Common.ViewModels
{
	public class AddEditLoyaltySchemeViewModel : BaseViewModel<int>
	{
		private IWebConfigurationDataService _webConfigurationDataService;
		private Globals _globals;
		private NavigationManager _navigationManager;


		public AddEditLoyaltySchemeViewModel(INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService, IConfigurationDataService configurationDataService, ILocalStorageService localStorageService, Globals globals, NavigationManager navigationManager)
			: base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
		{
			// Throws InvalidCastException if the injected service is not an
			// IWebConfigurationDataService.
			_webConfigurationDataService = (IWebConfigurationDataService)configurationDataService;
			_globals = globals;
			base._localStorageService = localStorageService;
			_navigationManager = navigationManager;
		}

		public LoyaltyScheme loyaltySchemes { get; set; }
		public string AlertContent { get; set; }
		public string AlertClass { get; set; }
		public bool ShowAlert { get; set; }
		public EditContext EditContext { get; set; }

		public ObservableCollection<string> InvalidFields { get; set; }
		/// <summary>
		/// The default 0, or any non-positive id, starts a new scheme.
		/// </summary>
		protected override async Task InitCode(int LoyaltySchemeID = 0)
		{
			IsBusy = true;
			ShowAlert = false;

			if (LoyaltySchemeID > 0)
			{
				// A scheme that is not found gives an empty form under the same ID, so saving it
				// fails instead of adding a new scheme.
				loyaltySchemes = await _webConfigurationDataService.GetLoyaltySchemeById(LoyaltySchemeID) ?? new LoyaltyScheme { LoyaltySchemeID = LoyaltySchemeID };

				EditContext = new EditContext(loyaltySchemes);
			}
			else
			{
				loyaltySchemes = new LoyaltyScheme();
				EditContext = new EditContext(loyaltySchemes);
			}
			IsBusy = false;
		}

		public async Task Submit()
		{
			InvalidFields = new ObservableCollection<string>();

			// IsNullOrEmpty lets a name of only spaces through.
			if (string.IsNullOrEmpty(loyaltySchemes.Name))
				InvalidFields.Add("Loyalty sheme name is required !");

			if (InvalidFields.Count == 0)
			{
				bool error = false;
				//Edit Data
				if (loyaltySchemes.LoyaltySchemeID > 0)
				{
					var result = await _webConfigurationDataService.UpdateLoyaltyScheme(loyaltySchemes);

					// Both update and insert count any non-null result as success.
					if (result != null)
					{
						AlertContent = "Loyalty Scheme Updated Successfully";
						ShowAlert = true;
						AlertClass = "alert-success";
						_navigationManager.NavigateTo("/LoyaltySchemes", false);
					}
					else
					{
						error = true;
					}
				}
				//Add data
				else
				{
					// The system id is set only for a new scheme; an update sends the loaded
					// value.
					loyaltySchemes.SystemID = _globals.SystemID;
					var result = await _webConfigurationDataService.InsertNewLoyaltySceme(loyaltySchemes);
					if (result != null)
					{
						AlertContent = "Loyalty Scheme Added Successfully";
						ShowAlert = true;
						AlertClass = "alert-success";
						_navigationManager.NavigateTo("/LoyaltySchemes", false);
					}
					else
					{
						error = true;
					}
				}
				if (error)
				{
					AlertContent = "Oops! Something went wrong.";
					ShowAlert = true;
					AlertClass = "alert-danger";
				}
			}
		}
	}
}
