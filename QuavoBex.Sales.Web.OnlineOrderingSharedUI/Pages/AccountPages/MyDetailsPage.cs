/*
 * Reads the stored customer ID and sends the user to the landing page when it is not positive.
 * Otherwise it initializes three view models concurrently for the personal-details page.
 */
using Microsoft.AspNetCore.Components;

using System;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.UIModels;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.OnlineOrderingSharedUI.Components;
using QuavoBex.Sales.Web.OnlineOrderingSharedUI.Enums;
using QuavoBex.Sales.Web.OnlineOrderingSharedUI.Layouts;

namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.Pages.AccountPages
{
    public partial class MyDetailsPage : ComponentBase
    {
        [Inject] public INavService _navService { get; set; }
        [Inject] public ProfileDetailsViewModel _ProfileDetailsViewModel { get; set; }
        [Inject] public EditPersonalDetailsViewModel _vm { get; set; }
        [Inject] public ProfilePageViewModel _ProfilePageViewModel { get; set; }
        [Inject] public ILocalStorageService _localStorageService { get; set; }

        protected override async Task OnInitializedAsync()
        {

            // The empty model is assigned before the first await, so the page has a non-null
            // Customer while loading runs.
            _vm.Customer = new PersonalDetailsUIModel(); 
            int custId =
        await _localStorageService.GetData<int>((DataName.CustomerID));

            // When the ID is zero or below, the page navigates away and none of the view models is
            // initialized.
            if (custId <= 0)
            {
                _navService.NavigateTo<LandingPageViewModel>(true);
                return;
            }
            else
            {

                // Only _vm receives the customer ID. WhenAll rethrows a failure only after all
                // three calls finish.
                await Task.WhenAll(_ProfilePageViewModel.Init(), _vm.Init(custId), _ProfileDetailsViewModel.Init());
            }
        }
    }
}
