/*
 * Code-behind for a modal that shows a list of addresses. Closing cancels the cascaded Blazored
 * modal instance, then clears the shared navigation service's pop-up flag.
 */
using Blazored.Modal;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.ViewModels;

namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.Modals
{
    public partial class AddressesListModal
    {
        [Parameter]
        public AddressesListPopupViewModel _AddressesListPopupViewModel { get; set; }

        [CascadingParameter]
        private BlazoredModalInstance _AddressesListModal { get; set; }

        [Inject]
        public INavService _navService { get; set; }

        private async Task Close()
        {
            await _AddressesListModal.CancelAsync();
            // Cleared only after the cancel completes, so any code that reads IsPopUpInUse sees no
            // pop-up open once this modal has closed.
            _navService.IsPopUpInUse = false;
        }
    }
}
