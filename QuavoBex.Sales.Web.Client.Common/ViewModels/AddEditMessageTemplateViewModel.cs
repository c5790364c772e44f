/*
 * Backs the add/edit page for a message template. InitCode loads the page DTO from the web
 * configuration service: when the country, language and template keys are set it fetches an
 * existing template, and otherwise it fetches an empty page. The same keys decide whether
 * AddEditMessageTemplate sends an edit or an add, after it checks that a language and a country
 * are chosen. A successful save returns to /MessageTemplates, and ShowAlert, AlertClass and
 * AlertContent carry any message. UploadImage stores an image and records its file name as a
 * hidden system setting.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.UIEnums;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.Client.Common.Services;
using Microsoft.AspNetCore.Components;
using System;

namespace QuavoBex.Sales.Web.Client.Common.ViewModels
{
    public class AddEditMessageTemplateViewModel : BaseViewModel
    {

        /// <summary>
        /// InitCode replaces this whole object with whatever the service returns, so values set
        /// before initialisation do not survive.
        /// </summary>
        public AddEditMessageTemplateDto Dto  { get; set; }= new AddEditMessageTemplateDto();
        /// <summary>
        /// This is the template the form edits and AddEditMessageTemplate sends. In edit mode it
        /// comes from the loaded DTO, or is a new instance when the DTO carries none.
        /// </summary>
        public MessageTemplates  MessageTemplate  { get; set; } = new MessageTemplates();
        public MessageTemplateType MessageTemplateType { get; set; }
        public bool ShowAlert { get; set; }
        public string AlertContent { get; set; }
        public string AlertClass { get; set; }
        public int CountryID { get; set; }//if countryid is not empty then you are editing
        public int LanguageID { get; set; }//if languageid is not empty then you are editing
        public int TemplateID { get; set; }//if templateId is not empty then you are editing

        #region Construction

        /// <summary>
        /// The configuration service is cast to IWebConfigurationDataService, so the injected
        /// instance must implement that interface or construction throws InvalidCastException.
        /// </summary>
        public AddEditMessageTemplateViewModel(
            INavService navService,
            IDialogService dialogService,
            ILoggingApiService loggingApiService,
            IConfigurationDataService configurationDataService,
            ILocalStorageService localStorageService,
            NavigationManager navigationManager,
            Globals globals)
            :base(navService , dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            _webConfigurationDataService = (IWebConfigurationDataService)configurationDataService;
            _navigationManager = navigationManager;
            _globals = globals;
        }

        #endregion

        #region Methods

        protected override async Task InitCode()
        {
            IsBusy = true;
            Dto = new AddEditMessageTemplateDto();
            Dto.MessageTemplate = new MessageTemplates();
            Dto.Countires = new List<KeyValuePair<int, string>>();
            Dto.Languages = new List<KeyValuePair<int, string>>();
            // TemplateID is tested with >= 0, so a zero template key still counts. CountryID 3,
            // LanguageID 1 and TemplateID 0 load an existing template, while CountryID 0 always
            // takes the add path.
            if (CountryID > 0  &&  LanguageID > 0   && TemplateID >= 0) //if the template keys are set then you are editing
            {
                Dto = await _webConfigurationDataService.InitAddEditMessageTemplatePage(CountryID, LanguageID,  TemplateID);
                MessageTemplate = Dto.MessageTemplate??new MessageTemplates();
            }
            else
            {
                // In add mode MessageTemplate is left untouched, so the form starts from the
                // instance created with the view model.
                Dto = await _webConfigurationDataService.InitAddEditMessageTemplatePage();
            }
            IsBusy = false;
        }

        public async Task AddEditMessageTemplate()
        {
            IsBusy = true;
            // SystemID is stamped before validation so that both the add call and the edit call
            // carry the current system.
            MessageTemplate.SystemID = _globals.SystemID;
            bool Success = false;

            // Language is checked before country, and only the first missing choice is reported.
            // Nothing is sent to the service when either check fails.
            if (MessageTemplate.LanguageID <= 0)
            {
                ShowAlert = true;
                AlertClass = "alert-danger";
                AlertContent = "please select language";
                IsBusy = false;
                return;
            }
            if (MessageTemplate.CountryID <= 0)
            {
                ShowAlert = true;
                AlertClass = "alert-danger";
                AlertContent = "please select country";
                IsBusy = false;
                return;
            }
            // This uses the same key test as InitCode, so a page opened for an existing template
            // always edits and never adds.
            if (CountryID > 0 && LanguageID > 0 && TemplateID >= 0)
            {
                // The template's message type, taken as an int, must still equal the TemplateID
                // the page was opened with. Otherwise the alert is shown and no edit is sent.
                if((int)MessageTemplate.MessageType != TemplateID)
                {
                    AlertContent = "please select customer from the list";
                    AlertClass = "alert-danger";
                    ShowAlert = true;
                    IsBusy = false;
                    return;
                }
                KeyValuePair<bool, string> result = await _webConfigurationDataService.EditMessageTemplate(MessageTemplate);
                Success = result.Key;
            }
            else
            {
                KeyValuePair<bool, string> result = await _webConfigurationDataService.AddMessageTemplate(MessageTemplate);
                 Success = result.Key;
            }
            IsBusy = false;
            // Only a successful save leaves the page; otherwise the page stays open.
            if (Success)
            {
                _navigationManager.NavigateTo($"/MessageTemplates", false);
            }
        }

        public async Task DeleteMessageTemplate()
        {
            IsBusy = true;
            // Deletes by the three page keys, then returns to the list without inspecting any
            // outcome of the call.
            await _webConfigurationDataService.DeleteMessageTemplate(CountryID, LanguageID, TemplateID);
            IsBusy = false;
            _navigationManager.NavigateTo($"/MessageTemplates", false);

        }

        #endregion
        private IWebConfigurationDataService _webConfigurationDataService;
        private NavigationManager _navigationManager;
        private readonly Globals _globals;

        /// <summary>
        /// dto.Key is the image file name and dto.Value holds its bytes, and the upload is tied to
        /// the sync menu UID fetched first. When the upload succeeds, the returned bool is the
        /// result of saving the setting; otherwise it is false.
        /// </summary>
        public async Task<bool> UploadImage(KeyValuePair<string, byte[]> dto)
        {
            try
            {
                IsBusy = true;
                var syncMenuGuid = await this._webConfigurationDataService.GetSyncMenuUID();
                KeyValuePair<bool, string> result = await this._webConfigurationDataService.UploadDirectImage(dto, syncMenuGuid);
                if (result.Key)
                {
                    // The uploaded file name is recorded under MessageTemplateImageFileName as a
                    // hidden, read-only string setting for the current system.
                    Setting setting = new Setting();
                    setting.SettingName = SettingNameEnum.MessageTemplateImageFileName.ToString();
                    setting.SettingValue = dto.Key;
                    setting.SystemId = _globals.SystemID;
                    setting.DataType = "string";
                    setting.IsReadOnly = true;
                    setting.IsHidden = true;
                    var settingSaved = await _webConfigurationDataService.CreateUpdateSetting(setting);

                    ShowAlert = false;
                    IsBusy = false;
                    return settingSaved;
                }
                else
                {
                    // A failed upload shows the service's message as a danger alert.
                    ShowAlert = true;
                    AlertClass = "alert-danger";
                    AlertContent = result.Value;
                    IsBusy = false;
                    return false;
                }
            }
            catch (Exception ex)
            {
                // Any exception ends as false, with busy cleared and no alert shown.
                IsBusy = false;
                return false;
            }
        }
    }
}
