/*
 * Code-behind for a header component that shows the logo, branch name, collection wait time,
 * collection or delivery labels, the signed-in customer's name and basket figures.
 * OnInitializedAsync subscribes to account, shared-data and sales-channel events, then fills each
 * field from local storage. Later events update the same fields and re-render the header, either
 * through property setters or through InvokeAsync. The basket view model is initialized last,
 * after its PropertyChanged handler is attached.
 */
using Blazored.Modal.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Routing;
using Microsoft.AspNetCore.Components.Web;
using System;
using System.Linq;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.Classes;
using QuavoBex.Sales.Core.Models;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.Services.Interfaces;
using QuavoBex.Sales.Core.UIEnums;
using QuavoBex.Sales.Core.UIModels;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.OnlineOrderingSharedUI.Services;

namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.Components
{
    public partial class Header
    {
        #region component parameters

        [CascadingParameter]
        protected SharedDataService SharedData { get; set; }
        [CascadingParameter] private IModalService Modal { get; set; }

        #endregion

        #region injections
        [Inject] private ProfilePageViewModel _vm { get; set; }
        [Inject] private IndexTabbedPageViewModel _indexTabbedPageVM { get; set; }
        [Inject] private IAccountService _accountService { get; set; }
        [Inject] private ILocalStorageService _localStorageService { get; set; }
        [Inject] private INavService _navService { get; set; }
        [Inject] private NavigationManager NavigationManager { get; set; }
        [Inject] private IConfigurationDataService _configurationDataService { get; set; }
        [Inject] private ISalesChannelService _salesChannelService { get; set; }

        #endregion
        private bool IsLoggedIn { get; set; }
        private string CustomerFullName { get; set; }
        private string _branchName;
        /// <summary>
        /// The setter calls StateHasChanged so that a branch name pushed by SharedData appears at
        /// once. It renders directly rather than through InvokeAsync.
        /// </summary>
        private string BranchName
        {
            get { return _branchName; }
            set
            {
                _branchName = value;
                this.StateHasChanged();
            }
        }

        private string collectionDeliveryLocationText { get; set; }
        private string collectionDeliveryTimeText{ get; set; }
        private string logoURL { get; set; }
        private int _branchCollectionWaitTime;
        /// <summary>
        /// Like BranchName, every assignment re-renders, including the ones made during
        /// initialization.
        /// </summary>
        private int BranchCollectionWaitTime
        {
            get { return _branchCollectionWaitTime; }
            set
            {
                _branchCollectionWaitTime = value;
                this.StateHasChanged();
            }
        }
        /// <summary>
        /// Logout only runs the profile view model's command. IsLoggedIn is cleared when the
        /// account service raises OnAccountSignOut, which is handled in OnInitializedAsync.
        /// </summary>
        private async Task Logout()
        {
            _vm.CmdLogout.Execute(null);
            StateHasChanged();
        }

        protected async override Task OnInitializedAsync()
        {
            // Sign-in and sign-out can be raised outside the render cycle, so re-rendering is
            // marshalled through InvokeAsync.
            _accountService.OnAccountSignOut += () => { IsLoggedIn = false; InvokeAsync(StateHasChanged); };
            _accountService.OnSignIn += async () => { await SignInHandler(); };
            SharedData.BranchCollectionWaitTimeChanged += onBranchCollectionWaitTimeChanged;
            SharedData.BranchNameChanged += onBranchNameChanged;

            // A failed logo lookup is only logged, so initialization continues. If no country data
            // is stored, logoURL becomes an empty string.
            try
            {

                SystemsCountries systemsCountries = await _localStorageService.GetData<SystemsCountries>(DataName.SystemCountry);
                logoURL = systemsCountries?.WebLogoURL ?? "";

            }
            catch (Exception ex)
            {
                Console.WriteLine("logo url exception, " + ex.StackTrace);
                
            }
          


            // The handler is attached before the first call, so every later channel change
            // recomputes both labels.
            _salesChannelService.OnSalesChannelChanged += async () => await setCollectionDeliveryText();
            await setCollectionDeliveryText();


            BranchName = await _localStorageService.GetData<string>(DataName.BranchName);
            BranchCollectionWaitTime = await _localStorageService.GetData<int>(DataName.BranchCollectionWaitTime);
            IsLoggedIn = await _localStorageService.GetData<bool>(DataName.IsLoggedIn);
            // The customer name is loaded only when the stored login flag is true.
            if (IsLoggedIn)
            {
                await FillCustomerName();
            }


            // Loads the basket count and total shown on the basket button, and shows them again
            // whenever the bag changes.
            _indexTabbedPageVM.PropertyChanged += (sender, e) => InvokeAsync(StateHasChanged);
            await _indexTabbedPageVM.Init();

            StateHasChanged();
           
        }

        private async Task setCollectionDeliveryText()
        {
            try
            {
                // Only Kiosk and KioskDelivery set the labels. Any other channel leaves the
                // previous text, which is null on first load.
                switch (await _localStorageService.GetData<SalesChannelType>(DataName.SalesChannelType))
                {
                    case SalesChannelType.Kiosk:
                        S_TextResources collectionText = await _configurationDataService.GetTextResource(TextResourceKeys.CollectionTimeText);
                
                        // If the configured resource or its value is missing, a built-in default
                        // label is used.
                        collectionDeliveryTimeText = collectionText?.Value ?? "Collection Time";
                        collectionDeliveryLocationText = "You are collecting from";
                        break;
                    case SalesChannelType.KioskDelivery:

                       
                        S_TextResources deliveryText = await _configurationDataService.GetTextResource(TextResourceKeys.DeliveryTimeText);


                        collectionDeliveryTimeText = deliveryText?.Value ?? "Delivery Time";
                        collectionDeliveryLocationText = "Delivery From";
                        break;
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("collection/delivery text exception, " + ex.StackTrace);
            }
            
        }
        /// <summary>
        /// A null wait time is ignored, so the last known value stays. For example, 15 stays 15
        /// after a null event.
        /// </summary>
        private void onBranchCollectionWaitTimeChanged(object sender, int? waitTime)
        {
            if (waitTime != null)
            {
                
                BranchCollectionWaitTime = (int)waitTime;
            }
        }
        /// <summary>
        /// A null or empty branch name is ignored, so the header keeps the last non-empty name.
        /// </summary>
        private void onBranchNameChanged(object sender, string branchName)
        {
            if (!String.IsNullOrEmpty(branchName))
            {

                BranchName = branchName;
            }

        }
        /// <summary>
        /// The flag is set before the name is read, so it is already true when the header
        /// re-renders.
        /// </summary>
        private async Task SignInHandler()
        {
            IsLoggedIn = true;
            await FillCustomerName();
            await InvokeAsync(StateHasChanged);
        }

        private async Task FillCustomerName()
        {

            var personalDetails = await _localStorageService.GetData<PersonalDetailsUIModel>(DataName.PersonalDetails);

            // When no personal details are stored, CustomerFullName keeps its previous value.
            if (personalDetails != null)
            {
                CustomerFullName = personalDetails.Name;
            }
        }


       


    }
}
