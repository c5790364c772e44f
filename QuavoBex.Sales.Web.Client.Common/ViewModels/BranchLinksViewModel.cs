/*
 * Drives the page that lists branch links. The user picks a country, which loads its branches, and
 * then a branch, which loads the links stored for it. The choices cascade, so a new country clears
 * both the branch and the link list. Deleting a link reloads the list for the branch still
 * selected. Two helpers shorten a link's URL for display and test whether it is an absolute URI.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.Client.Common.Services;

namespace QuavoBex.Sales.Web.Client.Common.ViewModels
{
    public class BranchLinksViewModel : BaseViewModel
    {
        private IWebConfigurationDataService _webConfigurationDataService;

        public BranchLinksViewModel(INavService navService,
                                IDialogService dialogService,
                                ILoggingApiService loggingApiService,
                                IConfigurationDataService configurationDataService,
                                ILocalStorageService localStorageService) :
                        base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            // The cast throws InvalidCastException if the injected service does not also implement
            // IWebConfigurationDataService.
            _webConfigurationDataService = (IWebConfigurationDataService)configurationDataService;
        }

        public List<Country> Countries { get; private set; }
        public byte SelectedCountryID { get; private set; }
        public List<Branch> Branches { get; private set; }
        public int SelectedBranchID { get; private set; }
        public List<BranchLink> BranchLinks { get; private set; }

        protected override async Task InitCode()
        {
            Countries = await _webConfigurationDataService.SystenCountries();
        }

        public async Task OnCountryChange(string id)
        {
            // Both lists below the country are cleared, so the page shows no branches or links
            // left from the previous country.
            Branches = null;
            BranchLinks = null;
            SelectedBranchID = 0;

            SelectedCountryID = byte.Parse(id);

            Branches = await _webConfigurationDataService.BranchNamesByCountry(SelectedCountryID);
        }

        public async Task OnBranchChange(string id)
        {
            IsBusy = true;

            BranchLinks = null;
            SelectedBranchID = int.Parse(id);

            BranchLinks = await _webConfigurationDataService.BranchLinksByBranch(SelectedBranchID);

            IsBusy = false;
        }

        public async Task DeleteBranchLink(int id)
        {
            await _webConfigurationDataService.DeleteBranchLink(id);

            // The list is reloaded for SelectedBranchID, so it no longer contains the deleted
            // link.
            BranchLinks = await _webConfigurationDataService.BranchLinksByBranch(SelectedBranchID);
        }

        public string ShrinkUrl(string url)
        {
            // Example: a 25-character URL returns its first 20 characters plus ".../", 24
            // characters in all. A URL of 20 characters or fewer comes back unchanged. A null url
            // throws.
            if (url.Length > 20)
            {
                return $"{String.Concat(url.Take(20))}.../";
            }

            return url;
        }

        public bool IsValidUri(string url)
        {
            return Uri.IsWellFormedUriString(url, UriKind.Absolute);
        }
    }
}
