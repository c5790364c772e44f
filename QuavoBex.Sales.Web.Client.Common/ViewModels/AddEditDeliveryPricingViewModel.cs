/*
 * Edits or creates one delivery radius pricing row for a branch menu. InitCode receives the branch
 * menu id, the branch id and an optional pricing id. It reads the branch name, the per-branch flag
 * and the encoded branch id from local storage, then either fetches the existing row or creates a
 * new one stamped with menu, branch and system ids. Submit checks the distance range. When
 * per-branch management is on, it saves only if the decoded stored branch id equals BranchId.
 * AddEditDeliveryPricing chooses update or insert and reports the outcome through the alert
 * properties.
 */
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.Client.Common.Services;

namespace QuavoBex.Sales.Web.Client.Common.ViewModels
{
    public class AddEditDeliveryPricingViewModel : BaseViewModel<Tuple<int, int, int?>>
    {
        private IWebConfigurationDataService _webConfigurationDataService;

        private Globals _globals;
        private NavigationManager _navigationManager;

        public AddEditDeliveryPricingViewModel(INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService, IConfigurationDataService configurationDataService, ILocalStorageService localStorageService, Globals globals, NavigationManager navigationManager)
            : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            // Throws InvalidCastException if the injected service is not an
            // IWebConfigurationDataService.
            _webConfigurationDataService = (IWebConfigurationDataService)configurationDataService;

            _globals = globals;
            _navigationManager = navigationManager;
        }


        public int BranchId { get; set; }

        public int BranchMenuId { get; set; }

        public EditContext EditContext { get; set; }

        public ObservableCollection<string> InvalidFields { get; set; }

        public MDeliveryRadiusPricing mDeliveries { get; private set; }

        public bool ShowAlert { get; set; }
		public string BranchIdEncode { get; set; }


		
		public string AlertContent { get; set; }

        public string AlertClass { get; set; }
        public bool ManageBranch { get; set; }
        public string BranchName { get; set; }

		protected override async Task InitCode(Tuple<int,int,int?> tuple)
        {
            BranchName = await _localStorageService.GetData<string>(DataName.BranchName);
            IsBusy = true;
            BranchMenuId = tuple.Item1;
            BranchId = tuple.Item2;
			ManageBranch = await _localStorageService.GetData<bool>(DataName.ManagePerBranch);
			BranchIdEncode = await _localStorageService.GetData<string>(DataName.BranchIdEncode);
			// A null or non-positive third item starts a new row instead of loading one.
			if (tuple.Item3.HasValue && tuple.Item3.Value>0)
            {
                    // The fetched object is bound as is, so edits in the form change it directly.
                    mDeliveries = await _webConfigurationDataService.GetDeliveryPricingById(tuple.Item3.Value);
                    EditContext = new EditContext(mDeliveries);
            }
            else
            {
                mDeliveries = new MDeliveryRadiusPricing
                {
                    BranchMenuId=BranchMenuId,
                    BranchID=BranchId,
                    SystemID=_globals.SystemID
                };

                EditContext = new EditContext(mDeliveries);
            }


            IsBusy = false;
        }


        public async Task Submit()
        {
            // A new collection on every submit, so earlier errors do not carry over.
            InvalidFields = new ObservableCollection<string>();

            // Rejects ToDistance less than or equal to FromDistance, but only when PostCode is
            // blank. For example, From 5 and To 3 with no postcode is an error, while the same
            // distances with a postcode pass.
            if (mDeliveries.ToDistance == mDeliveries.FromDistance || mDeliveries.ToDistance < mDeliveries.FromDistance)
            {
                if (string.IsNullOrWhiteSpace(mDeliveries.PostCode))
                    InvalidFields.Add("To Distance must be greater than From Distance");
            }

            if (InvalidFields.Count == 0)
            {
                IsBusy = true;
				if (ManageBranch)
				{
					// int.Parse throws FormatException if the decoded text is not a whole number.
					var branchId = await _webConfigurationDataService.GetDecodedBranch(BranchIdEncode);
					if (int.Parse(branchId) == BranchId)
					{
						await AddEditDeliveryPricing();
					}
					else
					{
						// On a mismatch nothing is saved; only the danger alert is set.
						ShowAlert = true;
						AlertContent = "Url is Not Authorized";
						AlertClass = "alert-danger";
					}
				}
				else
				{
					await AddEditDeliveryPricing();
				}
				IsBusy = false;

            }
        }

		public async Task AddEditDeliveryPricing()
		{
			
			var error = false;

			// A positive id selects update; otherwise the row is inserted.
			if (mDeliveries.DeliveryRadiusPricingId > 0)
			{

				// Fills a missing system id or branch id before updating, so the update always
				// carries both.
				if (mDeliveries.SystemID == null || mDeliveries.SystemID == 0)
				{
					mDeliveries.SystemID = _globals.SystemID;
				}

				if (mDeliveries.BranchID == null || mDeliveries.BranchID == 0)
				{
					mDeliveries.BranchID = BranchId;
				}

				var resut = await _webConfigurationDataService.UpdateDeliveryPrice(mDeliveries);

				// An update succeeds on a non-null result, while an insert returns a bool.
				if (resut != null)
				{
					AlertContent = "Delivery Settings Updated Successfully";
					ShowAlert = true;
					AlertClass = "alert-success";
				}
				else
				{
					error = true;
				}

			}
			else
			{
				var resut = await _webConfigurationDataService.NewDeliveryPrice(mDeliveries);
				if (resut)
				{
					AlertContent = "Delivery Settings Added Successfully";
					ShowAlert = true;
					AlertClass = "alert-success";

					// After a successful add, the bound row is replaced by a blank one for the
					// same menu and branch, ready for another entry.
					mDeliveries = new MDeliveryRadiusPricing
					{
						BranchMenuId = BranchMenuId,
						BranchID = BranchId,
						SystemID = _globals.SystemID
					};
				}
				else
				{
					error = true;
				}
			}

			// Both failure paths share this alert text.
			if (error)
			{
				AlertContent = "Oops! Something went wrong.";
				ShowAlert = true;
				AlertClass = "alert-danger";
			}

		}
	}
}
