/*
 * Drives the branch settings page. InitCode loads the opening times of all branches,
 * GetBranchOpeningTimeByBranchId loads one branch into BranchOpeningTimeDto, and
 * UpdateBranchOpeningTime sends that same object back after callers edit it. The two change
 * handlers turn dropdown ids into nullable keys on that object, so a branch must be loaded before
 * they run. Failures in loading and saving set PageExceptionMessage instead of propagating.
 */
using Blazored.Toast.Services;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.Client.Common.Helper;
using QuavoBex.Sales.Web.Client.Common.Services;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components;
using QuavoBex.Sales.Core.Dtos;

namespace QuavoBex.Sales.Web.Client.Common.ViewModels
{
    public class BranchesViewModel : BaseViewModel
    {

        public List<BranchOpeningTimeDto> BranchesOpeningTimeDtos { get; set; }
        public String PageExceptionMessage { get; private set; }
        public bool DisplayMainBranchCB { get; set; }

        IWebConfigurationDataService _webConfigurationDataService;
        public BranchOpeningTimeDto BranchOpeningTimeDto { get; set; }
        NavigationManager _navigationManager;

        public event Action OnChange;

        public BranchesViewModel(INavService navService,
                                     IDialogService dialogService,
                                     ILoggingApiService loggingApiService,
                                     IConfigurationDataService configurationDataService,
                                     ILocalStorageService localStorageService,
                                     NavigationManager navigationManager
                                     )
                          : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            _webConfigurationDataService = (IWebConfigurationDataService)configurationDataService;
            _navigationManager = navigationManager;
        }


        protected override async Task InitCode()
        {
            try
            {
                IsBusy = true;
                BranchesOpeningTimeDtos = await _webConfigurationDataService.GetBranchesOpeningsTime();
                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                PageExceptionMessage = "Failed to load the page.";
            }
        }

        public async Task GetBranchOpeningTimeByBranchId(int branchId)
        {
            try
            {
                IsBusy = true;
                var branchOpeningTime = await _webConfigurationDataService.GetBrancheOpeningsTimeByBranchId(branchId);
                // A null result becomes an empty DTO, so the handlers below always have an object
                // to write to after this call succeeds.
                BranchOpeningTimeDto = branchOpeningTime ?? new BranchOpeningTimeDto();
                // The headquarters checkbox shows when no branch is headquarters yet, or when this
                // branch is the headquarters. For example, it is hidden for a regular branch once
                // another branch holds that role.
                DisplayMainBranchCB = !BranchOpeningTimeDto.IsBranchesGotHeadQuaters || BranchOpeningTimeDto.IsHeadquaters;
                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                 PageExceptionMessage = "Failed to load the page.";
            }
        }

        public async Task UpdateBranchOpeningTime()
        {
            try
            {
                IsBusy = true;
                await _webConfigurationDataService.UpdateBranchOpeningTime(BranchOpeningTimeDto);
                IsBusy = false;
            }
            catch (Exception ex)
            {
                IsBusy = false;
                // Only the save failure is logged; the load methods just set the message.
                _loggingApiService.TrackError("error occurred while trying to save the branch settings reason " + ex.StackTrace, ex);
                PageExceptionMessage = "Failed to save the branch.";
            }
        }
        /// <summary>
        /// "0" means no account and clears the id. Any other value goes through int.Parse, which
        /// throws FormatException for non-numeric text. Throws NullReferenceException if no branch
        /// has been loaded yet.
        /// </summary>
        public void OnAccountChange(string id)
        {
            if (id == "0")
            {
                BranchOpeningTimeDto.PaymentGatewayAccountID = null;
            }
            else
            {
                BranchOpeningTimeDto.PaymentGatewayAccountID = int.Parse(id);
            }
        }
        /// <summary>
        /// Follows the same rule as OnAccountChange, for the loyalty scheme id.
        /// </summary>
        public void OnSchemaChange(string id)
        {
            if (id == "0")
            {
                BranchOpeningTimeDto.LoyaltySchemeID = null;
            }
            else
            {
                BranchOpeningTimeDto.LoyaltySchemeID = int.Parse(id);
            }
        }
    }
}
