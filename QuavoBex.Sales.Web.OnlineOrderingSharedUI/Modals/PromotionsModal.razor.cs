/*
 * Code-behind for a Blazored modal that receives a voucher list view model and closes itself
 * through the cascaded modal instance.
 */
using System.Threading.Tasks;
using Blazored.Modal;
using Blazored.Modal.Services;
using Microsoft.AspNetCore.Components;
using QuavoBex.Sales.Core.ViewModels;

namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.Modals
{
    public partial class PromotionsModal
    {
        [CascadingParameter] BlazoredModalInstance promotionsModal { get; set; }

        [Parameter] 
        public VoucherListPopupViewModel _VoucherListPopupViewModel { get; set; }
        
        /// <summary>
        /// Cancelling returns a cancelled result to whoever awaits this modal's result.
        /// </summary>
        private async Task close() => await promotionsModal.CancelAsync();

        public int voucherID { get; set; }
    }
}
