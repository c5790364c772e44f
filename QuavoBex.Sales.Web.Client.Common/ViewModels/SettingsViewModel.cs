/*
 * Supports listing and editing settings. InitCode loads the system's settings into SettingListDto,
 * and GetSettingBySettingId loads one into SettingDto. UpdateSetting copies SettingDto into a
 * Setting model and sends it to the configuration data service, so it relies on SettingDto having
 * been loaded first. Each method catches every exception, clears IsBusy and sets
 * PageExceptionMessage, so failures show as a page message and never reach the caller.
 */
using Microsoft.AspNetCore.Components;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.Client.Common.Services;

namespace QuavoBex.Sales.Web.Client.Common.ViewModels
{
  

    /// <summary>
    /// Represents the view model of an setting data
    /// </summary>
    public class SettingsViewModel : BaseViewModel
    {
        private IWebConfigurationDataService _webConfigurationDataService;
        private NavigationManager _navigationManager;

        public SettingsViewModel(INavService navService, IDialogService dialogService,
                                  ILoggingApiService loggingApiService,
                                  IConfigurationDataService configurationDataService,
                                  ILocalStorageService localStorageService,
                                  NavigationManager navigationManager)
                                  : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            // Throws InvalidCastException if the configuration service does not also implement
            // IWebConfigurationDataService.
            this._webConfigurationDataService = (IWebConfigurationDataService)configurationDataService;
            this._navigationManager = navigationManager;
        }

        // setting list items
        public List<SettingsDto> SettingListDto { get; set; }

        // page Load exception error message
        public string PageExceptionMessage { get; private set; }

        // setting details binded with form
        [CascadingParameter]
        public SettingsDto SettingDto { get; set; }

        // model change event 
        public event Action OnChange;

        /// <summary>
        /// Loads the setting list of the system
        /// </summary>
        protected override async Task InitCode()
        {
            try
            {
                SettingListDto = await _webConfigurationDataService.GetSettingListBySystemId();
            }
            catch (Exception)
            {
                IsBusy = false;
                PageExceptionMessage = "Failed to load the page.";
            }

        }

        /// <summary>
        /// Get setting by settingID
        /// </summary>
        /// <param name="settingId"></param>
        public async Task GetSettingBySettingId(int settingId)
        {
            try
            {
                IsBusy = true;
                var response = await _webConfigurationDataService.GetSettingBySettingId(settingId);
                // A null response becomes an empty SettingsDto, so a form bound to SettingDto
                // always has an object to bind to.
                SettingDto = response ?? new SettingsDto();
                IsBusy = false;
            }
            catch (Exception)
            {
                // IsBusy was set true in the try, so it is cleared here too; without this, a
                // failed call would leave the page busy.
                IsBusy = false;
                PageExceptionMessage = "Failed to load the page.";
            }

        }

        /// <summary>
        /// Update selected Setting
        /// </summary>
        public async Task UpdateSetting()
        {
            try
            {
                IsBusy = true;

                // Names are mapped between the two shapes, for example SettingId to SettingID and
                // CategoryId to SettingCategoryID. DataType is lowercased, so 'Boolean' is sent as
                // 'boolean'. A null SettingDto or DataType throws here and is handled by the catch
                // below.
                var settingObject = new Setting
                {
                    SettingID = SettingDto.SettingId,
                    SystemId = SettingDto.SystemId,
                    CountryId = SettingDto.CountryId,
                    BranchId = SettingDto.BranchId,
                    SettingName = SettingDto.SettingName,
                    SettingValue = SettingDto.SettingValue,
                    IsHidden = SettingDto.IsHidden,
                    IsReadOnly = SettingDto.IsReadOnly,
                    DataType = SettingDto.DataType.ToLower(),
                    DisplayText = SettingDto.DisplayText,
                    SettingCategoryID = SettingDto.CategoryId
                };

                // The caller gets no success value; a completed update shows only as IsBusy
                // turning false while PageExceptionMessage stays as it was.
                await _webConfigurationDataService.UpdateSettingAsync(settingObject);
                IsBusy = false;
            }
            catch (Exception)
            {
                IsBusy = false;
                PageExceptionMessage = "Failed to load the page.";
            }

        }

    }
}
