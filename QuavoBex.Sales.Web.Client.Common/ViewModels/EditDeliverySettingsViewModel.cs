/*
 * Edits the delivery settings of one branch menu and manages that branch's radius-based delivery
 * prices. InitCode takes a tuple of branch id and branch menu id, loads the settings into an
 * EditContext and loads the price list into mDeliveries. Submit and Delete share one guard. When
 * per-branch management is on, the encoded branch id from local storage is decoded through the
 * service and must equal BranchId before the change goes through; otherwise an "Url is Not
 * Authorized" alert is set. Results reach the page only through ShowAlert, AlertContent and
 * AlertClass.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.Client.Common.Services;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System;

namespace QuavoBex.Sales.Web.Client.Common.ViewModels
{
    public class EditDeliverySettingsViewModel : BaseViewModel<Tuple<int, int>>
    {
        private readonly IWebConfigurationDataService _webConfigurationDataService;
        private readonly Globals _globals;
        private readonly NavigationManager _navigationManager;

        public EditDeliverySettingsViewModel(INavService navService,
            IDialogService dialogService,
            ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService,
            ILocalStorageService localStorageService,
            Globals globals, NavigationManager navigationManager)
                : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            // The cast throws InvalidCastException if the injected service does not implement the
            // web-specific interface.
            _webConfigurationDataService = (IWebConfigurationDataService)configurationDataService;
            _globals = globals;
            _navigationManager = navigationManager;
            // This sets the inherited storage field; it is not declared in this class.
            _localStorageService = localStorageService;
        }

        public int BranchId { get; set; }
        public int BranchMenuId { get; set; }
        public EditContext EditContext { get; set; }
        public ObservableCollection<string> InvalidFields { get; set; }
        /// <summary>
        /// It is bound to EditContext, so form edits change this object, and UpdateDeliverySet
        /// sends it as it stands.
        /// </summary>
        public DeliverySettingsDto deliverySettings { get; private set; }
        public List<MDeliveryRadiusPricing> mDeliveries { get; private set; }

        public bool ShowAlert { get; set; }
        /// <summary>
        /// The encoded branch id kept in local storage; Submit and Delete decode it to check it
        /// against BranchId.
        /// </summary>
        public string BranchIdEncode { get; set; }
        public string AlertContent { get; set; }
        public string AlertClass { get; set; }
        public bool ManageBranch { get; set; }

        public string BranchName { get; set; }

        protected override async Task InitCode(Tuple<int,int> tuple)
        {
            // This is read before the fetch, so the property holds the previously stored name,
            // while storage gets the fetched name at the end of InitCode.
            BranchName = await _localStorageService.GetData<string>(DataName.BranchName);
            IsBusy = true;
            ShowAlert = false;

            ManageBranch = await _localStorageService.GetData<bool>(DataName.ManagePerBranch);
            BranchIdEncode = await _localStorageService.GetData<string>(DataName.BranchIdEncode);

            // Item1 is the branch id and Item2 is the branch menu id.
            BranchId = tuple.Item1;
            BranchMenuId = tuple.Item2;
            deliverySettings = await _webConfigurationDataService.GetDeliverySettingById(BranchId, BranchMenuId);
            EditContext = new EditContext(deliverySettings);

            // The price list is looked up by BranchId alone, not by the menu id.
            mDeliveries = await _webConfigurationDataService.GetDeliveryPricesByBranchMenu(BranchId);

            // After this, reading DataName.BranchName from storage returns the name of the branch
            // just loaded.
            await _localStorageService.SetData(DataName.BranchName, deliverySettings.BranchName);
            IsBusy = false;
        }

        public async Task Submit()
        {
            try
            {
                if (ManageBranch)
                {
                    var decodedBranchId = await _webConfigurationDataService.GetDecodedBranch(BranchIdEncode);
                    // int.Parse throws FormatException if the decoded value is not an integer, and
                    // that exception leaves Submit through the catch below.
                    var branchId = int.Parse(decodedBranchId);
                    // A decoded "12" with BranchId 12 saves; with BranchId 15 it only sets the
                    // alert.
                    if (branchId == BranchId)
                    {
                        await UpdateDeliverySet();
                    }
                    else
                    {
                        ShowAlert = true;
                        AlertContent = "Url is Not Authorized";
                        AlertClass = "alert-danger";
                    }
                }
                else
                {
                    // Without per-branch management, no id check is made.
                    await UpdateDeliverySet();
                }
            }
            catch (Exception ex)
            {

                throw ex;
            }
            
        }
        
        /// <summary>
        /// Saves deliverySettings with no branch check of its own; Submit applies that check before
        /// calling it.
        /// </summary>
        public async Task UpdateDeliverySet()
        {
            var res = await _webConfigurationDataService.UpdateDeliverySettings(deliverySettings);
            // Any non-null result counts as success; null gives the generic danger alert.
            if (res != null)
            {
                ShowAlert = true;
                AlertContent = "Delivery Settings Updated Successfully";
                AlertClass = "alert-success";
            }
            else
            {
                AlertContent = "Oops! Something went wrong.";
                ShowAlert = true;
                AlertClass = "alert-danger";
            }
        }

        public async Task Delete(int id)
        {
            // This is the same branch check as Submit but with no try block, so a parse failure
            // reaches the caller directly.
            if (ManageBranch)
            {
                var decodedBranchId = await _webConfigurationDataService.GetDecodedBranch(BranchIdEncode);
                var branchId = int.Parse(decodedBranchId);
                if (branchId == BranchId)
                {
                    // The server delete comes first, and the local list is then trimmed so the
                    // page need not reload it.
                    await _webConfigurationDataService.DeleteDeliveryRadiusPrice(id);
                    // SingleOrDefault throws InvalidOperationException if more than one entry has
                    // this id.
                    mDeliveries.Remove(mDeliveries.SingleOrDefault(e => e.DeliveryRadiusPricingId == id));
                }
                else
                {
                    ShowAlert = true;
                    AlertContent = "Url is Not Authorized";
                    AlertClass = "alert-danger";
                }
            }
            else
            {
                await _webConfigurationDataService.DeleteDeliveryRadiusPrice(id);
                mDeliveries.Remove(mDeliveries.SingleOrDefault(e => e.DeliveryRadiusPricingId == id));
            }
        }
    }
}
