/*
 * Renders one read-only order line as "quantity x title", followed by the currency symbol and the
 * unit price.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using QuavoBex.Sales.Core.UIModels;
using QuavoBex.Sales.Core.ViewModels;

namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.DataTemplates
{
    public class OrderDetailsListDataTemplate : ComponentBase
    {
        [Parameter]
        public BagOrderItemUIModel OrderItem { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {

            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "class", "maod-item");
            __builder.OpenElement(2, "div");
            __builder.AddAttribute(3, "class", "maod-name");
            __builder.OpenElement(4, "span");
            __builder.AddAttribute(5, "class", "maod-couint");
            // The quantity is written with no format string.
            __builder.AddContent(6, OrderItem.ProductQuantity);
            __builder.AddContent(7, " x ");
            __builder.CloseElement();
            __builder.AddContent(8, OrderItem.ProductTitle);
            __builder.CloseElement();
            __builder.AddMarkupContent(9, "\r\n    ");
            __builder.OpenElement(10, "div");
            __builder.AddAttribute(11, "class", "maodd-price");
            __builder.AddContent(12, OrderItem.ProductCurrencySymbol);
            __builder.AddContent(13, " ");
            // G29 gives the general format with no trailing zeros, so 4.50 shows as 4.5 and 10.00
            // as 10, unlike the fixed two decimals used for basket totals.
            __builder.AddContent(14, OrderItem.ProductPrice.ToString("G29"));
            __builder.CloseElement();
            __builder.CloseElement();

        }
    }
}
