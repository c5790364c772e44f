/*
 * Loads a country's branches and shows the delivery radius prices of the chosen branch, with
 * deletion of single prices. InitCode reads from local storage whether settings are managed per
 * branch. In that mode the branch key passed in Item1 is stored and decoded into bid, and branch
 * lists are limited to the branch whose ID equals bid. Picking a country fills Branches, and
 * picking a branch loads its prices into mDeliveries and stores the branch name in local storage.
 * A positive Item2 selects that branch during InitCode.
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
    public class DeliverySettingsViewModel : BaseViewModel<Tuple<string, int?>>
    {
        private IWebConfigurationDataService _webConfigurationDataService;
        public DeliverySettingsViewModel(INavService navService, IDialogService dialogService, ILoggingApiService loggingApiService, 
            IConfigurationDataService configurationDataService, ILocalStorageService localStorageService) : 
            base(navService, dialogService, loggingApiService, configurationDataService, localStorageService)
        {
            // The cast throws InvalidCastException if the service does not implement
            // IWebConfigurationDataService.
            _webConfigurationDataService=(IWebConfigurationDataService)configurationDataService;
            _localStorageService = localStorageService;
        }

        public List<Country> Countries { get; private set; }        
        public byte SelectedCountryID { get; private set; }
        public List<Branch> Branches { get; private set; }
        public int SelectedBranchID { get; private set; }
        public int DeliveryMenuID { get; private set; }

        public List<DeliverySettingsDto> deliverySettings { get; private set; }
        /// <summary>
        /// The decoded branch ID as text. It stays null when no branch key was passed, which leaves
        /// branch lists empty in per-branch mode.
        /// </summary>
        public string bid { get; set; }
        public bool ShowContent { get; set; }

        public bool ManageBranch { get; set; }
		public List<MDeliveryRadiusPricing> mDeliveries { get; private set; }
        protected override async Task InitCode(Tuple<string, int?> tuple)
        {  
            IsBusy = true;

            ManageBranch = await _localStorageService.GetData<bool>(DataName.ManagePerBranch);
            
            if (ManageBranch)
            {
                var currentBranch = await _localStorageService.GetData<string>(DataName.CurrentBranch);
                if (!string.IsNullOrEmpty(tuple.Item1))
                {
                   
                    // The key is written to local storage only when it differs from the stored
                    // one, and both paths decode it the same way.
                    if (currentBranch != tuple.Item1)
                    {
                        await _localStorageService.SetData(DataName.CurrentBranch, tuple.Item1);
                        bid = await _webConfigurationDataService.GetDecodedBranch(tuple.Item1);
                    }
                    else
                    {
                        bid = await _webConfigurationDataService.GetDecodedBranch(tuple.Item1);
                    }
                    
                }
                else
                {
                    // Without a branch key bid stays unset, so the branch lists below stay empty.
                    ShowContent = false;
                }
            }


            Countries = await _webConfigurationDataService.SystenCountries();
            // A single country is selected automatically and its branches are loaded the way
            // OnCountryChange would load them. With several countries, the user picks one.
            if (Countries.Count == 1)
            {
                Branches = null;
                SelectedBranchID = 0;
                SelectedCountryID = Countries.FirstOrDefault().CountryID;
                if (ManageBranch)
                {
                    var branches = await _webConfigurationDataService.BranchNamesByCountry(SelectedCountryID);
                    // Keeps only branches whose ID equals bid. int.Parse throws if bid is set but
                    // is not numeric.
                    Branches = branches.FindAll(e => bid != null && e.BranchID == int.Parse(bid));
                }
                else
                {
                    var branches = await _webConfigurationDataService.BranchNamesByCountry(SelectedCountryID);
                    Branches = branches.OrderBy(e => e.Name).ToList();
                }

            }

            // A positive Item2 opens that branch's prices directly; the branch name is stored only
            // when Branches contains it.
            if (tuple.Item2 > 0)
            {
                await OnBranchChange(tuple.Item2.ToString());
            }

            IsBusy = false;
        }
       

        public async Task OnCountryChange(string id)
        {
            Branches = null;
            SelectedBranchID = 0;
            // An empty id resets the country to 0 and leaves Branches null.
            SelectedCountryID = string.IsNullOrEmpty(id) ? (byte)0 : byte.Parse(id);
            if (!string.IsNullOrEmpty(id))
            {

                if (ManageBranch)
                {
                    var branches = await _webConfigurationDataService.BranchNamesByCountry(SelectedCountryID);
                    Branches = branches.FindAll(e => bid != null && e.BranchID == int.Parse(bid));
                }
                else
                {
                    var branches = await _webConfigurationDataService.BranchNamesByCountry(SelectedCountryID);
                    Branches = branches.OrderBy(e => e.Name).ToList();

                }
            }
        }

        public async Task OnBranchChange(string id)
        {
            IsBusy = true;
            // SelectedBranchID is set first because GetDerliverySettings looks up the branch name
            // by it. int.Parse throws on non-numeric text.
            SelectedBranchID = int.Parse(id);
            await GetDerliverySettings(int.Parse(id));
            IsBusy = false;
        }
        
        public async Task GetDerliverySettings(int branchID)
        {
            // When called from OnBranchChange, this method clears IsBusy before its caller does.
            IsBusy = true;
            deliverySettings = null;
            string name;
            List<MDeliveryRadiusPricing> prices = await _webConfigurationDataService.GetDeliveryPricesByBranchMenu(branchID);
            // A null result becomes an empty list so the page and Delete can use it directly.
            mDeliveries = prices ?? new List<MDeliveryRadiusPricing>();

            // When Branches is null or lacks SelectedBranchID the stored name is kept; otherwise
            // the name is stored in local storage for use elsewhere.
            name = Branches?.FirstOrDefault(x => x.BranchID == SelectedBranchID)?.Name;
            if (name != null)
                await _localStorageService.SetData(DataName.BranchName, name);

            IsBusy = false;

        }

        public async Task Delete(int id)
        {
            await _webConfigurationDataService.DeleteDeliveryRadiusPrice(id);
            // Removes the local entry after the service call instead of reloading the list.
            // SingleOrDefault throws if two entries share the ID, and with no match it passes null
            // to Remove, which removes nothing unless the list holds a null entry.
            mDeliveries.Remove(mDeliveries.SingleOrDefault(e => e.DeliveryRadiusPricingId == id));
        }
    }
}
