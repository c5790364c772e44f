/*
 * Backs the refer-a-friend scheme pages. InitCode loads the system's scheme list, and
 * GetReferSchemeById loads one scheme into ReferaFriendScheme for editing. SaveReferScheme checks
 * the two discount-type texts, converts them, and then edits or creates the scheme.
 * DeleteSchemeAsync removes a scheme by ID. Each call sets IsBusy around its awaited service call.
 * A failed check is reported through ShowAlert, AlertContent and AlertClass, not through an
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Enums;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.Client.Common.Services;

namespace QuavoBex.Sales.Web.Client.Common.ViewModels
{
    public class ReferaFriendSchemeVIewModel : BaseViewModel
    {
        private IWebConfigurationDataService _webConfigurationDataService;
        public readonly IWebNavigationService _webNavigationService;
        public ReferaFriendSchemeVIewModel(INavService navService, IDialogService dialogService,
                                                       ILoggingApiService loggingApiService,
                                                       IConfigurationDataService configurationDataService,
                                                       ILocalStorageService localStorageService
                                                       )
                      : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            // The injected configuration service must be a WebConfigurationDataService instance,
            // or this cast throws InvalidCastException; the navigation service below is cast the
            // same way.
            this._webConfigurationDataService = (WebConfigurationDataService)configurationDataService;
            // Both start non-null, so a bound page can render before InitCode or
            // GetReferSchemeById has run.
            ReferaFriendSchemes = new List<ReferaFriendScheme>();
            ReferaFriendScheme = new ReferaFriendScheme();
            this._webNavigationService = (WebNavigationService)navService;
        }

        protected override async Task InitCode()
        {
            IsBusy = true;
            ReferaFriendSchemes = await _webConfigurationDataService.GetReferFriendSchemeBySystem();
            IsBusy = false;
        }

        public async Task GetReferSchemeById(int id)
        {
            IsBusy = true;
            ReferaFriendScheme = await _webConfigurationDataService.GetReferaFriendSchemeByID(id);
            IsBusy = false;
        }
        public async Task<bool> SaveReferScheme()
        {
            IsBusy = true;
            // The checks run in order, so when both discount types are empty only the referrer
            // message is shown; IsBusy is cleared before each early return so the page is not left
            // busy.
            if(string.IsNullOrWhiteSpace(ReferaFriendScheme.ReferrerDiscountTypeText))
            {
                AlertContent = "Please select Referrer Discount Type";
                AlertClass = "alert-danger";
                ShowAlert = true;
                IsBusy = false;
                return false;
            }
            if(string.IsNullOrWhiteSpace(ReferaFriendScheme.ReferredDiscountTypeText))
            {
                AlertContent = "Please select Referred Discount Type";
                AlertClass = "alert-danger";
                ShowAlert = true;
                IsBusy = false;
                return false;
            }
            // The selected text is converted to a VoucherValueType and stored as its short value;
            // a text that names no member leaves the default value 0.
            Enum.TryParse(ReferaFriendScheme.ReferrerDiscountTypeText, out VoucherValueType referrerDiscountType);
            ReferaFriendScheme.ReferrerDiscType = (short)referrerDiscountType;
            Enum.TryParse(ReferaFriendScheme.ReferredDiscountTypeText, out VoucherValueType referredDiscountType);
            ReferaFriendScheme.ReferredDiscType = (short)referredDiscountType;
            // A positive ID means the scheme already exists and is edited; zero, as on the empty
            // scheme made in the constructor, creates a new one.
            if (ReferaFriendScheme.ReferaFriendSchemeID > 0)
            {
                await _webConfigurationDataService.EditReferScheme(ReferaFriendScheme);
            }
            else
            {
                await _webConfigurationDataService.SaveReferScheme(ReferaFriendScheme);
            }
            IsBusy = false;
            return true;
        }
        public async Task<bool> DeleteSchemeAsync(int referaFriendSchemeID)
        {
            IsBusy = true;
            await _webConfigurationDataService.DeleteReferScheme(referaFriendSchemeID);
            IsBusy = false;
            return true;
        }
        public List<ReferaFriendScheme> ReferaFriendSchemes { get; set; }
        public ReferaFriendScheme ReferaFriendScheme { get; set; }
        public bool ShowAlert { get; set; }
        public string AlertContent { get; set; }
        public string AlertClass { get; set; }


    }

}
