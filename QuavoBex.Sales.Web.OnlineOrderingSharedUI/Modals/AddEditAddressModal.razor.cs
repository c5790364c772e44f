/*
 * Code-behind for a modal that adds or edits an address through the view model passed in as a
 * parameter. Submitting saves through the view model, then closes the modal only when the view
 * model reports that the address was saved or edited.
 */
using Blazored.Modal;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Web;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.OnlineOrderingSharedUI.Components;
namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.Modals
{
    public partial class AddEditAddressModal
    {
        [CascadingParameter]
        private BlazoredModalInstance addEditAdressModal { get; set; }

        [Parameter]
        public AddEditAddressPageViewModel _AddEditAddressPageViewModel { get; set; }
        [Inject] public INavService navService { get; set; }
        private async Task close()
        {
            // Closes the cascaded Blazored modal with a cancelled result rather than an OK result.
            await addEditAdressModal.CancelAsync();
        }

        async Task SubmitForm()
        {

            await _AddEditAddressPageViewModel.AddEditAddress(false);
            // When the save fails, the modal stays open so the user can still see and correct the
            // form.
            if (_AddEditAddressPageViewModel.IsAddressSavedOrEdited)
            {
                await close();
            }
        }
    }
}
