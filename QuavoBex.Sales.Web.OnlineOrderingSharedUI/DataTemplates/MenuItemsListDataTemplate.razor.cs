/*
 * Renders one product tile in the menu grid and opens a product details modal when the tile is
 * clicked. The modal parameters carry the tile's ItemID as "ProductID" and are rebuilt in
 * OnParametersSetAsync, before the render that uses them. After its renders, the tile holding the
 * last product of the last group calls a JavaScript function once, on its third render. That call
 * passes the CategoryId of each group's first product.
 */
using Blazored.Modal;
using Blazored.Modal.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.JSInterop;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using QuavoBex.Sales.Core.UIModels;
using QuavoBex.Sales.Web.OnlineOrderingSharedUI.Modals;

namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.DataTemplates
{
    public class MenuItemsListDataTemplate : ComponentBase
    {
        [Parameter]
        public ProductListItemUIModel MenuItem { get; set; }

        [Inject]
        private IJSRuntime JSRuntime { get; set; }

        /// <summary>
        /// The full grouped product list. It is used only to decide which tile is last and to
        /// collect the category ids for AddObservers.
        /// </summary>
        [Parameter]
        public List<ProductListGroup> Products { get; set; }

        [CascadingParameter]
        private IModalService Modal { get; set; }
        private ModalParameters Modalparameters { get; set; }

        private bool observersAdded = false;
        protected override Task OnParametersSetAsync()
        {
            // Built again whenever the parameters are set, so a tile given another MenuItem opens
            // that product.
            Modalparameters = new ModalParameters().Add("ProductID", MenuItem.ItemID);
            return base.OnParametersSetAsync();
        }

        /// <summary>
        /// Counts this tile's completed renders. AddObservers acts only when the count is exactly
        /// 3, so a tile that renders fewer times never calls the script, and later renders cannot
        /// call it again.
        /// </summary>
        private int renderCounter { get; set; } = 0;
        protected override void OnAfterRender(bool firstRender)
        {
            base.OnAfterRender(firstRender);
            renderCounter++;
            AddObservers();
        }
        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {

            __builder.OpenElement(0, "a");
            __builder.AddAttribute(1, "onclick", (System.MulticastDelegate)(async () => await showProductDetailsModal()));
            __builder.AddAttribute(2, "data-touch", "false");
            __builder.AddAttribute(3, "data-fancybox");
            __builder.AddAttribute(4, "data-src", "#modal-product-details");
            __builder.AddAttribute(5, "id", "w-node-_4ba79732-4c03-b487-2fc9-302a3c631ad6-adf5bcb8");
            __builder.AddAttribute(6, "class", "mps-grid-item w-inline-block");
            __builder.OpenElement(7, "div");
            __builder.AddAttribute(8, "class", "mps-grid-item-inner-wrapper");
            __builder.OpenElement(9, "div");
            __builder.AddAttribute(10, "class", "mps-grid-item-img-container w-embed");
            __builder.OpenElement(11, "img");
            __builder.AddAttribute(12, "src", MenuItem.ProductImage);
            __builder.AddAttribute(13, "loading", "lazy");
            __builder.AddAttribute(14, "alt");
            __builder.AddAttribute(15, "class", "mps-grid-item-img");
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.AddMarkupContent(16, "\r\n        ");
            __builder.OpenElement(17, "div");
            __builder.AddAttribute(18, "class", "mps-grid-item-text-container");
            __builder.OpenElement(19, "h4");
            __builder.AddAttribute(20, "class", "mps-grid-item-name");
            __builder.AddContent(21, MenuItem.ProductName);
            __builder.CloseElement();
            __builder.AddMarkupContent(22, "\r\n            ");
            __builder.OpenElement(23, "div");
            __builder.AddAttribute(24, "class", "mps-grid-item-text");
            __builder.AddContent(25, MenuItem.Description);
            __builder.CloseElement();
            __builder.AddMarkupContent(26, "\r\n            ");
            __builder.OpenElement(27, "div");
            __builder.AddAttribute(28, "class", "mps-grid-item-info");
            __builder.OpenElement(29, "div");
            __builder.AddAttribute(30, "class", "mps-grid-item-price");
            // Joins the currency string to ProductPrice with no format string, so the price shows
            // as its own ToString gives it, unlike the fixed 0.00 used for basket totals.
            __builder.AddContent(31, MenuItem.Currency + MenuItem.ProductPrice);
            __builder.CloseElement();
            __builder.AddMarkupContent(32, "\r\n                ");
            __builder.OpenElement(33, "div");
            __builder.AddAttribute(34, "class", "mps-grid-item-kcal");
            __builder.AddContent(35, MenuItem.NutritionalInfoShortText);
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
            __builder.CloseElement();
        }
        /// <summary>
        /// Shows ProductDetailsModal with an empty title and the parameters built in
        /// OnParametersSetAsync. It then awaits the modal's result, so the click's task ends only
        /// when the modal closes.
        /// </summary>
        async Task showProductDetailsModal()
        {
            var modal = Modal.Show<ProductDetailsModal>("", Modalparameters);
            await modal.Result;
        }
        /// <summary>
        /// Declared async void, so OnAfterRender does not wait for it. For an empty Products list,
        /// the null-conditional chain yields null, which never equals an ItemID. observersAdded is
        /// set only after the script call completes.
        /// </summary>
        private async void AddObservers()
        {
            // Only the tile for the last product of the last group does this, and only once.
            if (!observersAdded && Products != null && Products.LastOrDefault()?.LastOrDefault()?.ItemID == MenuItem.ItemID && renderCounter == 3)
            {
                // Passes one CategoryId per group, in group order, each taken from that group's
                // first product.
                await JSRuntime.InvokeVoidAsync("AddObservers", Products.Select(prod => prod.FirstOrDefault().CategoryId).ToArray());
                observersAdded = true;
            }

        }
    }
}
