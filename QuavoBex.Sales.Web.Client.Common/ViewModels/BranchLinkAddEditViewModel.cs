/*
 * Backs the form for adding or editing one branch link. InitCode either builds a new link stamped
 * with the global SystemID or loads a stored one by id, and wraps it in an EditContext for the
 * form. For a new link the user picks a country, which loads that country's branches, and then
 * picks a branch. Submit copies the chosen branch onto the link and posts it, or updates a stored
 * link as it stands, and then moves to the branch-links page.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.Client.Common.Services;

namespace QuavoBex.Sales.Web.Client.Common.ViewModels
{
    public class BranchLinkAddEditViewModel : BaseViewModel<int>
    {
        private Globals _globals;
        private IWebConfigurationDataService _webConfigurationDataService;
        private NavigationManager _navigationManager;

        public BranchLinkAddEditViewModel(INavService navService,
                                IDialogService dialogService,
                                ILoggingApiService loggingApiService,
                                IConfigurationDataService configurationDataService,
                                ILocalStorageService localStorageService,
                                Globals globals,
                                NavigationManager navigationManager) :
                        base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            _globals = globals;
            // The cast throws InvalidCastException if the injected configuration service does not
            // also implement IWebConfigurationDataService, which every data call in this class
            // goes through.
            _webConfigurationDataService = (IWebConfigurationDataService)configurationDataService;
            _navigationManager = navigationManager;
        }

        public List<Country> Countries { get; private set; }
        public BranchLink BranchLink { get; private set; }
        public EditContext EditContext { get; private set; }
        public int SelectedBranchID { get; private set; }
        public byte SelectedCountryID { get; private set; }

        public List<Branch> Branches { get; private set; }

        public List<string> InvalidFields { get; set; }



        protected override async Task InitCode(int id)
        {
            // Id 0 means a new link. Countries is loaded only in this branch, so when a stored
            // link is edited it stays null.
            if (id == 0)
            {
                Countries = await _webConfigurationDataService.SystenCountries();

                var branchLink = new BranchLink { SystemID = _globals.SystemID };
                BranchLink = branchLink;
                EditContext = new EditContext(branchLink);
            }
            else
            {
                BranchLink = await _webConfigurationDataService.GetBranchLink(id);
                EditContext = new EditContext(BranchLink);
            }
        }

        public async Task OnCountryChange(string id)
        {
            // Clearing the list and the selected branch first means a branch picked under the
            // previous country cannot be submitted. Branches is also null while the new list
            // loads.
            Branches = null;
            SelectedBranchID = 0;

            // byte.Parse throws on text that is not a whole number from 0 to 255.
            SelectedCountryID = byte.Parse(id);

            Branches = await _webConfigurationDataService.BranchNamesByCountry(SelectedCountryID);
        }

        public void OnBranchChange(string id)
        {
            IsBusy = true;
            SelectedBranchID = int.Parse(id);
            IsBusy = false;
        }

        public async Task Submit()
        {
            InvalidFields = null;

            // A stored link, one with a positive id, is updated as it stands, and the branch
            // picker is not consulted.
            if (BranchLink.BranchLinkID > 0)
            {
                await _webConfigurationDataService.UpdateBranchLink(BranchLink);

                _navigationManager.NavigateTo("branch-links", false);
                return;
            }

            // A new link needs a branch. SelectedBranchID stays 0 until OnBranchChange runs, and
            // OnCountryChange sets it back to 0.
            if (SelectedBranchID > 0)
            {
                BranchLink.BranchID = SelectedBranchID;
                await _webConfigurationDataService.PostBranchLink(BranchLink);
                _navigationManager.NavigateTo("branch-links", false);
                return;
            }

            // Nothing is saved and the form stays open, reporting the Branch field. Setting
            // InvalidFields to null at the top clears this report on the next attempt.
            InvalidFields = new List<string> { "Branch" };
        }
    }
}
