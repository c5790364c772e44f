/*
 * Backs the add/edit page for a retention scheme. InitCode loads the system's branches, sorted by
 * name, and its sales channels. When RetentionSchemeID is positive, InitCode also replaces the
 * empty DTO and scheme with the stored scheme and its branch and channel selections.
 * SaveRetentionScheme runs ValidateRententionSchemeName first, then copies the scheme into the DTO
 * and either updates or inserts it, depending on the same ID. During saving, validation failures,
 * a false service result and exceptions each end in a danger alert through ShowAlert, AlertClass
 * and AlertContent.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.Client.Common.Services;

namespace QuavoBex.Sales.Web.Client.Common.ViewModels
{
    public class AddEditRetentionSchemeViewModel : BaseViewModel
    {
        /// <summary>
        /// The form binds to this object. Its edits reach the service only because
        /// SaveRetentionScheme copies it into AddEditRetentionDto before sending.
        /// </summary>
        public RetentionScheme RetentionScheme { get; set; }
        /// <summary>
        /// Carries the selected branch IDs and sales channel IDs alongside the scheme, and
        /// validation requires both lists to be non-empty.
        /// </summary>
        public AddEditRetentionDto AddEditRetentionDto { get; set; }
        public bool IsRetentionNameExists { get; set; }

        #region Constructor
        public AddEditRetentionSchemeViewModel(INavService navService,
           IDialogService dialogService,
           ILoggingApiService loggingApiService,
           IConfigurationDataService configurationDataService,
           ILocalStorageService localStorageService,
            ISecurityProvider securityProvider)
           : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            // The configuration service is cast to IWebConfigurationDataService, so the injected
            // instance must implement that interface or construction throws InvalidCastException.
            _webConfigurationDataService = (IWebConfigurationDataService)configurationDataService;
            _securityProvider = securityProvider;
        }
        #endregion
        #region public properties
        /// <summary>
        /// A positive value means an existing scheme. That scheme is loaded on init, excluded from
        /// its own name and days checks, and updated rather than inserted.
        /// </summary>
        public int RetentionSchemeID { get; set; }
        public bool ShowAlert { get; set; }
        public string AlertContent { get; set; }
        public string AlertClass { get; set; }
        #endregion
        #region private properties
        private readonly IWebConfigurationDataService _webConfigurationDataService;
        #endregion
        #region public methods

        protected override async Task InitCode()
        {
            try
            {
                IsBusy = true;
                // Empty lists are set first so that validation can call Any() on a new scheme
                // without a null check.
                RetentionScheme = new RetentionScheme();
                AddEditRetentionDto = new AddEditRetentionDto();
                AddEditRetentionDto.BranchesIds = new List<int>();
                AddEditRetentionDto.SalesChannels = new List<int>();

                Branches = new List<Branch>();
                // If the service returns null, Branches becomes null and the Any() call below
                // throws, which the catch turns into a page with no branches and an alert.
                Branches = (await _webConfigurationDataService.GetBranchNamesBySystemId())?.OrderBy(x => x?.Name)?.ToList();

                SalesChannels = new List<SalesChannel>();
                SalesChannels = await _webConfigurationDataService.GetSalesChannelBySystemID();

                if (Branches.Any())
                    Branches.OrderBy(x => x.Name);

                // In edit mode the loaded DTO replaces the empty one, so the branch and channel
                // selections come from the service.
                if (RetentionSchemeID > 0)
                {
                    AddEditRetentionDto = await _webConfigurationDataService.GetRetentionSchemeById(RetentionSchemeID);
                    RetentionScheme = AddEditRetentionDto.RetentionScheme;
                }
                IsBusy = false;
            }
            catch (Exception ex)
            {
                AlertContent = "Oops! Something went wrong.";
                AlertClass = "alert-danger";
                ShowAlert = true;
                IsBusy = false;
            }
        }
        public async Task SaveRetentionScheme()
        {
            try
            {
                IsBusy = true;
                // Validation sets its own alert, so on failure this method only clears IsBusy and
                // stops.
                if (!await ValidateRententionSchemeName())
                {
                    IsBusy = false;
                    return;
                }

                // The bound scheme is copied into the DTO here, because the service calls receive
                // only the DTO.
                AddEditRetentionDto.RetentionScheme = RetentionScheme;
                bool result = false;
                // Uses the same ID test as InitCode: positive updates the stored scheme, and
                // anything else inserts a new one.
                if (RetentionSchemeID > 0)
                {
                    result = await _webConfigurationDataService.UpdateRetentionScheme(AddEditRetentionDto);
                }
                else
                {
                    result = await _webConfigurationDataService.SaveRetentionScheme(AddEditRetentionDto);
                }

                // The service's bool alone chooses between the success alert and the failure
                // alert. The page does not navigate away in either case.
                if (result)
                {
                    AlertContent = "Rentention saved sucessfully!";
                    AlertClass = "alert-success";
                    ShowAlert = true;
                }
                else
                {
                    AlertContent = "could'nt saved the retention please try again later";
                    AlertClass = "alert-danger";
                    ShowAlert = true;
                }
                IsBusy = false;
            }
            catch (Exception ex)
            {
                // An exception from validation or saving gets the same message as a false result.
                AlertContent = "could'nt saved the retention please try again later";
                AlertClass = "alert-danger";
                ShowAlert = true;
                IsBusy = false;
            }
        }

        /// <summary>
        /// Checks run in a fixed order, and the first failure sets the alert and returns false:
        /// name taken, days missing, days taken, no branch, no sales channel. For example, a new
        /// scheme with 30 days, when 30 days are already used, reports the days clash even if no
        /// branch is selected. IsBusy is left to the caller.
        /// </summary>
        public async Task<bool> ValidateRententionSchemeName()
        {
            bool nameExists = false;
            // In edit mode the current ID is passed, so the scheme's own name is not counted as a
            // duplicate.
            if (RetentionSchemeID > 0)
            {
                nameExists = await _webConfigurationDataService.RetentionSchemeNameExistsCheck(RetentionScheme.RetentionName, RetentionSchemeID);
            }
            else
            {
                nameExists = await _webConfigurationDataService.RetentionSchemeNameExistsCheck(RetentionScheme.RetentionName);
            }

            if (nameExists)
            {
                AlertContent = "Rentention name already exists";
                AlertClass = "alert-danger";
                ShowAlert = true;
                return false;
            }
            // Null days are refused here, before the days lookup, which takes an int.
            if (RetentionScheme.RetentionDays == null)
            {
                AlertContent = "Please enter retention days";
                AlertClass = "alert-danger";
                ShowAlert = true;
                return false;
            }
            bool daysExist = false;
            if (RetentionSchemeID > 0)
            {
                // RetentionDays is cast to int; a null value was refused above.
                daysExist = await _webConfigurationDataService.CheckRetentionSchemeDays((int)RetentionScheme.RetentionDays, RetentionSchemeID);
            }
            else
            {
                daysExist = await _webConfigurationDataService.CheckRetentionSchemeDays((int)RetentionScheme.RetentionDays);
            }
            if (daysExist)
            {
                AlertContent = "Rentention days already exists";
                AlertClass = "alert-danger";
                ShowAlert = true;
                return false;
            }
            else if (!AddEditRetentionDto.BranchesIds.Any())
            {
                AlertContent = "Please select branch";
                AlertClass = "alert-danger";
                ShowAlert = true;
                return false;
            }
            else if (!AddEditRetentionDto.SalesChannels.Any())
            {
                AlertContent = "Please select sales channel";
                AlertClass = "alert-danger";
                ShowAlert = true;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true only when the service confirms the delete, and leaves any follow-up such as
        /// navigation to the caller. A missing ID, a failed delete or an exception gives false.
        /// </summary>
        public async Task<bool> DeleteRetention()
        {
            try
            {
                IsBusy = true;
                // A zero or negative ID means no scheme was loaded, so no service call is made.
                if (RetentionSchemeID <= 0)
                {
                    AlertContent = "There is Rentention to delete";
                    AlertClass = "alert-danger";
                    ShowAlert = true;
                    IsBusy = false;
                    return false;
                }
                else
                {
                    var res = await _webConfigurationDataService.DeleteRetentionSchemeById(RetentionSchemeID);
                    if (res)
                    {
                        IsBusy = false;
                        return true;
                    }
                    else
                    {
                        AlertContent = "couldn't delete the Retention Scheme";
                        AlertClass = "alert-danger";
                        ShowAlert = true;
                        IsBusy = false;
                        return false;
                    }
                }
            }
            catch (Exception ex)
            {
                // An exception gives false without setting an alert.
                IsBusy = false;
                return false;
            }
        }
        #endregion
        #region private properties
        private List<Branch> _branches;
        private readonly ISecurityProvider _securityProvider;
        private List<SalesChannel> _salesChannels;
        #endregion
        /// <summary>
        /// Branches property
        /// </summary>
        public List<Branch> Branches
        {
            get { return _branches; }
            // The setter is private, so only this view model assigns the list, and every
            // assignment raises the change notification.
            private set
            {
                _branches = value;
                OnPropertyChanged("Branches");
            }
        }
        /// <summary>
        /// SalesChannels property
        /// </summary>
        public List<SalesChannel> SalesChannels
        {
            get { return _salesChannels; }
            // The setter is private, so only this view model assigns the list, and every
            // assignment raises the change notification.
            private set
            {
                _salesChannels = value;
                OnPropertyChanged("SalesChannels");
            }
        }
    }
}
