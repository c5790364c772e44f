/*
 * Loads the customer address list into the injected view model when the page first initializes. It
 * then subscribes to the postcode lookup service's new-address event, so the list is fetched again
 * each time that event fires. The view model holds the list, and this component only decides when
 * it reloads.
 */
using Blazored.Modal;
using Blazored.Modal.Services;

using Microsoft.AspNetCore.Components;

using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;

using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.UIModels;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.OnlineOrderingSharedUI.Components;
using QuavoBex.Sales.Web.OnlineOrderingSharedUI.DataTemplates;
using QuavoBex.Sales.Web.OnlineOrderingSharedUI.Enums;
using QuavoBex.Sales.Web.OnlineOrderingSharedUI.Layouts;

namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.Pages.AccountPages
{
    public partial class AddressBookPage : ComponentBase
    {
        [CascadingParameter] private IModalService Modal { get; set; }
        [Inject] public AddEditAddressPageViewModel _vm { get; set; }
        [Inject] public INavService navService { get; set; }
        [Inject] private IPostcodeLookupService _postcodeLookupService { get; set; }

        protected override async Task OnInitializedAsync()
        {
            // The first load finishes before the handler is attached, so a new-address event
            // raised during this await does not trigger a reload.
            await _vm.GetCustomerAddressesList();
             _postcodeLookupService.AddedNewAddressForOnlineOrdering += async () =>
            {
                await _vm.GetCustomerAddressesList();
            };
        }
    }
}
