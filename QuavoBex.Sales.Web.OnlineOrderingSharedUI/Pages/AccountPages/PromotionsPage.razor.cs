/*
 * Shows the customer's promotions inside the account layout after awaiting the view model's
 * Init(true). While the view model is busy, only the header and a loader render. Otherwise
 * ShowVouchers chooses between a counted list of voucher display texts and the view model's
 * no-voucher text. Both branches sit inside the same wrapper div.
 */
using Microsoft.AspNetCore.Components;

using Microsoft.AspNetCore.Components.Rendering;

using Microsoft.AspNetCore.Components.Web;

using QuavoBex.Sales.Core.ServiceInterfaces;

using QuavoBex.Sales.Core.UIModels;

using QuavoBex.Sales.Core.ViewModels;

using QuavoBex.Sales.Web.OnlineOrderingSharedUI.Components;

using QuavoBex.Sales.Web.OnlineOrderingSharedUI.DataTemplates;

using QuavoBex.Sales.Web.OnlineOrderingSharedUI.Layouts;

namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.Pages.AccountPages

{

    [Route("/account/promotions")]
    public class PromotionsPage : ComponentBase

    {

        [Inject]
        public VoucherListPopupViewModel _vm { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<AccountPageLayout>(0);
            builder.AddAttribute(1, "CurrentPage", Enums.AccountPages.MyPromotions);
            builder.AddAttribute(2, "PageContent", (RenderFragment)(content =>
            {
                content.AddMarkupContent(3, "<div class=\"flex-between mb-2rem\"><h3 class=\"h3 mb-0\">My Promotions</h3></div>");

                if (_vm.IsBusy)
                {
                    content.OpenComponent<WebLoader>(4);
                    content.AddAttribute(5, "IsLoading", _vm.IsBusy);
                    content.CloseComponent();
                    return;
                }

                content.OpenElement(6, "div");
                content.AddAttribute(7, "class", "my-account-content-wrapper");

                // Only ShowVouchers decides the branch; Vouchers is enumerated here without its
                // own null check.
                if (_vm.ShowVouchers)
                {
                    content.OpenElement(8, "div");
                    content.AddAttribute(9, "class", "paragraph-big");
                    content.AddContent(10, "You have ");
                    // Count() enumerates Vouchers, and the foreach below enumerates it again. With
                    // three vouchers the text reads "You have 3 active promotions".
                    content.AddContent(11, _vm.Vouchers.Count());
                    content.AddContent(12, " active promotions");
                    content.CloseElement();
                    content.AddMarkupContent(13, "\r\n                    ");

                    content.OpenElement(14, "div");
                    content.AddAttribute(15, "class", "my-account-promotions-list");

                    foreach (VoucherListUIModel voucher in _vm.Vouchers)
                    {
                        content.OpenComponent<PromotionsListItemDataTemplate>(16);
                        // Only the voucher's display text reaches the template, not the voucher
                        // model itself.
                        content.AddAttribute(17, "PromotionItem", voucher.VoucherDisplayText);
                        content.CloseComponent();
                    }

                    content.CloseElement();
                    content.AddMarkupContent(18, "\r\n                    ");
                    content.AddMarkupContent(19, "<div class=\"paragraph-big\">You can redeem these promotions at checkout</div>");
                }
                else
                {
                    // The message text comes entirely from the view model, so this branch adds no
                    // wording of its own.
                    content.OpenElement(20, "div");
                    content.AddAttribute(21, "class", "paragraph-big");
                    content.AddContent(22, _vm.NoVoucherTxt);
                    content.CloseElement();
                }

                // Closes the wrapper opened before the branch, and it does so on both paths.
                content.CloseElement();
            }));
            builder.CloseComponent();
        }

        protected async override Task OnInitializedAsync()
        {
            await _vm.Init(true);
        }
    }

}
