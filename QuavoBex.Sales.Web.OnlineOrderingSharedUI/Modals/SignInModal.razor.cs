/*
 * Code-behind for a Blazored modal that gets its SignInViewModel as a parameter and its modal
 * instance and modal service as cascading values. Creating an account runs the view model's
 * registration command, so what happens next is left to that command.
 */
using System.Threading.Tasks;
using Blazored.Modal;
using Blazored.Modal.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Newtonsoft.Json;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.ViewModels;
using QuavoBex.Sales.Web.OnlineOrderingSharedUI.Services;

namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.Modals
{
    public partial class SignInModal
    {
        [CascadingParameter]
        BlazoredModalInstance signInModal { get; set; }

        [CascadingParameter]
        private IModalService Modal { get; set; }

        [Inject]
        private INavService _navService { get; set; }

        [Inject]
        private SharedDataService _sharedDataService { get; set; }

        [Inject]
        private ProfilePageViewModel _profileVM { get; set; }

        [Inject]
        private NavigationManager NavigationManager { get; set; }

        #region --- Parameters
        /// <summary>
        /// Set by the code that opens the modal; CreateAccount reads it without a null check.
        /// </summary>
        [Parameter]
        public SignInViewModel _SignInViewModel { get; set; }

        #endregion


        async Task CreateAccount()
        {
            // The command is run with a null argument.
            _SignInViewModel.CmdGoToRegistration.Execute(null);
        }
    }
}
