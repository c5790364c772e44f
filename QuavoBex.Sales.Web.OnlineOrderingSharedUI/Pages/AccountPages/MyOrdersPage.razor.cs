/*
 * Lists the signed-in customer's orders inside the account layout. After the view model's Init
 * finishes, each render shows a header, then either a loader while the view model is busy or one
 * list template per order. Every template gets both its order and the page's own view model
 * instance.
 */
using Microsoft.AspNetCore.Components;

using Microsoft.AspNetCore.Components.Rendering;

using Microsoft.AspNetCore.Components.Web;

using QuavoBex.Sales.Core.UIModels;
using QuavoBex.Sales.Core.ViewModels;

using QuavoBex.Sales.Web.OnlineOrderingSharedUI.Components;

using QuavoBex.Sales.Web.OnlineOrderingSharedUI.DataTemplates;

using QuavoBex.Sales.Web.OnlineOrderingSharedUI.Layouts;

namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.Pages.AccountPages

{

    [Route("/account/myOrders")]
    public class MyOrdersPage : ComponentBase

    {

        [Inject]
        public MyOrdersPageViewModel _vm { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<AccountPageLayout>(0);
            builder.AddAttribute(1, "CurrentPage", Enums.AccountPages.MyOrders);
            builder.AddAttribute(2, "PageContent", (RenderFragment)(content =>
            {
                content.AddMarkupContent(3, "<div class=\"flex-between\"><h3 class=\"h3\">My Orders</h3></div>");

                if (_vm.IsBusy)
                {
                    content.OpenComponent<WebLoader>(4);
                    content.AddAttribute(5, "IsLoading", _vm.IsBusy);
                    content.CloseComponent();
                    return;
                }

                // A null Orders leaves only the header. An empty list still renders the empty
                // wrapper divs.
                if (_vm.Orders != null)
                {
                    content.OpenElement(6, "div");
                    content.AddAttribute(7, "class", "my-account-content-wrapper");
                    content.OpenElement(8, "div");
                    content.AddAttribute(9, "class", "my-account-order-list");

                    foreach (BagUIModel order in _vm.Orders)
                    {
                        content.OpenComponent<OrdersListDataTemplate>(10);
                        content.AddAttribute(11, "Order", order);
                        // All templates share this one view model, so their actions work on the
                        // state this page renders.
                        content.AddAttribute(12, "vm", _vm);
                        content.CloseComponent();
                    }

                    content.CloseElement();
                    content.CloseElement();
                }
            }));
            builder.CloseComponent();
        }

        protected async override Task OnInitializedAsync()
        {

           await _vm.Init();

        }

    }

}
