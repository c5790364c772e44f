/*
 * Shows the details of one order inside the account layout. On first render it reads a bag from
 * local storage and hands it to the view model's Init. Each render then draws a header and a back
 * button, followed by a loader while the view model is busy. Once a bag is present and loading is
 * done, it lists each item, then the subtotal, service fee and total, each prefixed with the bag's
 * currency symbol.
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

    /// <summary>
    /// The route takes no parameter, so the order shown is whatever bag was last stored under
    /// DataName.BagData.
    /// </summary>
    [Route("/account/myOrderDetails")]
    public class MyOrderDetailsPage : ComponentBase

    {

        /// <summary>
        /// The view model's IsBusy, Bag and OrderListItems are read again on every render, so the
        /// markup follows its state.
        /// </summary>
        [Inject]
        public OrderDetailsPageViewModel _vm { get; set; }

        [Inject]

        public ILocalStorageService localStorageService { get; set; }

        [Inject]

        public INavService navService { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<AccountPageLayout>(0);
            // Passes MyOrders, the same value MyOrdersPage passes, so the layout gets the same
            // current page on the list and on this page.
            builder.AddAttribute(1, "CurrentPage", Enums.AccountPages.MyOrders);
            builder.AddAttribute(2, "PageContent", (RenderFragment)(content =>
            {
                content.OpenElement(3, "div");
                content.AddAttribute(4, "class", "flex-between mb-2rem");
                content.AddMarkupContent(5, "<h3 class=\"h3 mb-0\">My Orders</h3>\r\n            ");
                content.OpenElement(6, "button");
                // The callback is created with this component as receiver, so Blazor re-renders
                // the page after the awaited GoBack finishes.
                content.AddAttribute(7, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, async () => await navService.GoBack(false)));
                content.AddAttribute(8, "class", "btn-primary-inverted font-bold smaller mt-sm-2rem w-inline-block");
                content.AddMarkupContent(9, "<div class=\"btn-icon d-flex w-embed\"><svg xmlns=\"http://www.w3.org/2000/svg\" width=\"20\" height=\"20\" viewbox=\"0 0 20 20\" fill=\"none\"><path fill-rule=\"evenodd\" clip-rule=\"evenodd\" d=\"M8.26402 5.20385C8.56565 5.48774 8.58004 5.9624 8.29615 6.26403L5.48582 9.25H16.25C16.6642 9.25 17 9.58579 17 10C17 10.4142 16.6642 10.75 16.25 10.75H5.48582L8.29615 13.736C8.58004 14.0376 8.56565 14.5123 8.26402 14.7962C7.96239 15.08 7.48774 15.0657 7.20385 14.764L3.20385 10.514C2.93205 10.2252 2.93205 9.77477 3.20385 9.48598L7.20385 5.23598C7.48774 4.93435 7.96239 4.91996 8.26402 5.20385Z\" fill=\"currentColor\"></path></svg></div>\r\n                ");
                content.AddMarkupContent(10, "<div class=\"btn-text\">Back to Orders</div>");
                content.CloseElement();
                content.CloseElement();

                // The header and back button are emitted before this check, so they stay visible
                // while loading. The return ends only this fragment; the outer CloseComponent
                // still runs.
                if (_vm.IsBusy)
                {
                    content.OpenComponent<WebLoader>(11);
                    content.AddAttribute(12, "IsLoading", _vm.IsBusy);
                    content.CloseComponent();
                    return;
                }

                // When Bag is null, nothing renders below the header and no message is shown.
                if (_vm.Bag != null && !_vm.IsBusy)
                {
                    content.OpenElement(13, "div");
                    content.AddAttribute(14, "class", "my-account-content-wrapper");
                    content.OpenElement(15, "div");
                    content.AddAttribute(16, "class", "my-account-order-details");

                    // Sequence numbers 17 and 18 repeat on each pass with no key, so Blazor
                    // matches item templates by position when the list changes.
                    foreach (BagOrderItemUIModel item in _vm.OrderListItems)
                    {
                        content.OpenComponent<OrderDetailsListDataTemplate>(17);
                        content.AddAttribute(18, "OrderItem", item);
                        content.CloseComponent();
                    }

                    content.OpenElement(19, "div");
                    content.AddAttribute(20, "class", "maod-item");
                    content.AddMarkupContent(21, "<div class=\"maod-subtotal\"><span class=\"maod-couint fw-400\">Sub Total</span></div>\r\n                        ");
                    content.OpenElement(22, "div");
                    content.AddAttribute(23, "class", "maodd-price color-maroon");
                    content.AddContent(24, _vm.Bag.CurrencySymbol);
                    content.AddContent(25, " ");
                    // G29 prints up to 29 significant digits without padding trailing zeros, so a
                    // subtotal of 12.50 shows as the currency symbol, a space and 12.5.
                    content.AddContent(26, _vm.Bag.Subtotal.ToString("G29"));
                    content.CloseElement();
                    content.CloseElement();
                    content.AddMarkupContent(27, "\r\n                    ");

                    content.OpenElement(28, "div");
                    content.AddAttribute(29, "class", "maod-item");
                    content.AddMarkupContent(30, "<div class=\"maod-subtotal\"><span class=\"maod-couint fw-400\">Service Fee</span></div>\r\n                        ");
                    content.OpenElement(31, "div");
                    content.AddAttribute(32, "class", "maodd-price color-maroon");
                    content.AddContent(33, _vm.Bag.CurrencySymbol);
                    content.AddContent(34, " ");
                    content.AddContent(35, _vm.Bag.ServiceCharge.ToString("G29"));
                    content.CloseElement();
                    content.CloseElement();
                    content.AddMarkupContent(36, "\r\n                    ");

                    content.OpenElement(37, "div");
                    content.AddAttribute(38, "class", "maod-item");
                    content.AddMarkupContent(39, "<div class=\"maod-subtotal\"><span class=\"maod-couint fw-400 color-maroon\">Total</span></div>\r\n                        ");
                    content.OpenElement(40, "div");
                    content.AddAttribute(41, "class", "maodd-price color-maroon fw-700");
                    content.AddContent(42, _vm.Bag.CurrencySymbol);
                    content.AddContent(43, " ");
                    content.AddContent(44, _vm.Bag.Total.ToString("G29"));
                    content.CloseElement();
                    content.CloseElement();

                    content.CloseElement();
                    content.CloseElement();
                }
            }));
            builder.CloseComponent();
        }

        protected async override Task OnInitializedAsync()
        {

            // Blazor renders once when this method first yields and again after it completes. What
            // appears during the storage read therefore depends on IsBusy at that moment.
            var bagData = await localStorageService.GetData<BagUIModel>(Core.ServiceInterfaces.DataName.BagData);
            await _vm.Init(bagData);

        }

    }

}
