/*
 * Loads or creates an FAQ entry for an edit form and saves it. InitCode first fetches the language
 * list, then either builds a new FaqDto for the current system or fetches the stored one by id,
 * and binds the EditContext to that same instance, so form edits land directly in FaqItem.
 * OnLanguageChange writes the dropdown's value into FaqItem, and Submit sends FaqItem to the
 * service and moves to the FAQ list page. InitCode must run before Submit or OnLanguageChange,
 * since both use FaqItem.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Dtos;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.UIEnums;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.Client.Common.Services;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Models;

namespace QuavoBex.Sales.Web.Client.Common.ViewModels
{
    public class FaqAddEditViewModel : BaseViewModel<int>
    {
        private readonly Globals _globals;
        private readonly IWebConfigurationDataService _webConfigurationDataService;
        private readonly NavigationManager _navigationManager;

        public EditContext EditContext { get; private set; }
        public List<string> InvalidFields { get; set; }
        public List<S_Languages> Languages { get; private set; }

        public FaqAddEditViewModel(INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService, IConfigurationDataService configurationDataService, ILocalStorageService localStorageService, Globals globals, NavigationManager navigationManager) : base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            _globals = globals;
            // The injected configuration service is cast to the web interface, so an instance that
            // does not implement it makes the constructor throw InvalidCastException.
            _webConfigurationDataService = (IWebConfigurationDataService)configurationDataService;
            _navigationManager = navigationManager;
        }

        public FaqDto FaqItem { get; private set; }

        protected override async Task InitCode(int id = 0)
        {
            Languages = await _webConfigurationDataService.GetAllLanguagesAndFlags(false);

            if (id == 0)
            {
                // With an empty language list FirstOrDefault gives null, and LanguageId is left
                // null.
                FaqDto faqItem = new FaqDto() { SystemID = _globals.SystemID, LanguageId = Languages.FirstOrDefault()?.LanguageID };

                EditContext = new EditContext(faqItem);
                FaqItem = faqItem;
            }
            else
            {
                FaqItem = await _webConfigurationDataService.GetFaqItemByFaqId(id);
                EditContext = new EditContext(FaqItem);
            }
        }


        public async Task Submit()
        {
            // The same update call is used whether FaqItem was newly built or loaded.
            await _webConfigurationDataService.UpdateFaqItem(FaqItem);

            // replace: false adds a browser history entry, so Back returns to this form.
            _navigationManager.NavigateTo($"FAQ-List", replace: false);
        }

        public Task OnLanguageChange(string id)
        {
            // id is the raw dropdown value, so "3" becomes 3, while non-numeric text makes
            // int.Parse throw FormatException.
            FaqItem.LanguageId = int.Parse(id);
            return Task.CompletedTask;
        }
    }
}
