/*
 * Builds the product dialog's render tree by hand. A header holds the product name and a close
 * link. Until vm.Product is set, only a loader follows. Once it is set, the dialog shows the first
 * image, description and price, one OptionComponent per option group, a quantity Counter and the
 * add-to-basket button. Option changes go to vm.ExecuteOptionChanged, quantity changes to
 * counterValueChanged, and clicks to close and addToCart. A group's required-choice message
 * appears only while formValid is false.
 */
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using QuavoBex.Sales.Core.UIModels;
using QuavoBex.Sales.Web.OnlineOrderingSharedUI.Components;

namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.Modals
{
    /// <summary>
    /// The product's content: image, name, description, price, its option groups, the quantity and
    /// the add-to-basket button. A group's message shows once adding has failed.
    /// </summary>
    public partial class ProductDetailsModal : ComponentBase
    {
        /// <summary>
        /// The integer literals are sequence numbers tied to source position, not to loop passes;
        /// Blazor's diff matches frames by them, so each must stay unique and increasing in this
        /// method, or updates may patch the wrong element.
        /// </summary>
        private void PageContentFragment(RenderTreeBuilder __builder)
        {
            __builder.OpenElement(0, "div");
            __builder.AddAttribute(1, "id", "modal-product-details");
            __builder.OpenElement(2, "div");
            __builder.AddAttribute(3, "class", "modal-header");
            __builder.OpenElement(4, "h3");
            __builder.AddAttribute(5, "class", "modal-heading");
            // Null-conditional, so the heading renders empty while the product is still loading
            // instead of throwing.
            __builder.AddContent(6, vm.Product?.Name);
            __builder.CloseElement();
            __builder.OpenElement(7, "a");
            // The callback is created with this component as receiver, so the component re-renders
            // after close runs.
            __builder.AddAttribute(8, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, close));
            __builder.AddAttribute(9, "class", "modal-close w-inline-block");
            __builder.AddMarkupContent(10, "<div class=\"modal-close-icon w-embed\"><svg xmlns=\"http://www.w3.org/2000/svg\" height=\"1em\" viewbox=\"0 0 512 512\"><path fill=\"currentColor\" d=\"M256 512A256 256 0 1 0 256 0a256 256 0 1 0 0 512zm97.9-320l-17 17-47 47 47 47 17 17L320 353.9l-17-17-47-47-47 47-17 17L158.1 320l17-17 47-47-47-47-17-17L192 158.1l17 17 47 47 47-47 17-17L353.9 192z\"></path></svg></div>");
            __builder.CloseElement();
            // Closes the modal-header div; the content below is a sibling of the header inside
            // modal-product-details.
            __builder.CloseElement();

            __builder.OpenElement(11, "div");
            __builder.AddAttribute(12, "class", "modal-content");
            // A null product means details are not loaded yet: only the loader renders, with no
            // counter or button, so addToCart cannot be clicked without a product.
            if (vm.Product == null)
            {
                __builder.OpenComponent<WebLoader>(13);
                __builder.AddAttribute(14, "IsLoading", true);
                __builder.CloseComponent();
            }
            else
            {
                __builder.OpenElement(15, "img");
                // First image URL, or null when ImagesURL is null or empty.
                __builder.AddAttribute(16, "src", vm.Product.ImagesURL?.FirstOrDefault());
                __builder.AddAttribute(17, "alt", "");
                __builder.AddAttribute(18, "class", "product-details-img");
                __builder.CloseElement();
                __builder.OpenElement(19, "p");
                __builder.AddAttribute(20, "class", "product-details-description");
                __builder.AddContent(21, vm.Product.Description);
                __builder.CloseElement();
                __builder.OpenElement(22, "div");
                __builder.AddAttribute(23, "class", "product-details-price");
                __builder.AddContent(24, vm.Product.PriceWithCurrency);
                __builder.CloseElement();

                // ProductOptions is enumerated without a null check, so a loaded product needs a
                // non-null list; an empty list renders no groups and no error messages.
                foreach (var group in vm.Product.ProductOptions)
                {
                    __builder.OpenComponent<OptionComponent>(25);
                    __builder.AddAttribute(26, nameof(OptionComponent.CustomizationData), group);
                    // Every group gets the same handler and no group argument is bound here, so
                    // anything identifying the changed group must arrive inside the
                    // XSelectionGroupResultModel.
                    __builder.AddAttribute(27, nameof(OptionComponent.OnValueChanged), EventCallback.Factory.Create<XSelectionGroupResultModel>(this, vm.ExecuteOptionChanged));
                    __builder.CloseComponent();
                    // Both conditions are needed: after a failed add, only groups that carry a
                    // non-empty message show one, and none show while the form is valid.
                    if (!formValid && !string.IsNullOrEmpty(group.SelectOptionRequiredErrorMsg))
                    {
                        __builder.OpenElement(28, "div");
                        __builder.AddAttribute(29, "class", "form-error-message");
                        __builder.AddContent(30, group.SelectOptionRequiredErrorMsg);
                        __builder.CloseElement();
                    }
                }

                __builder.OpenElement(31, "div");
                __builder.AddAttribute(32, "class", "product-details-controls");
                __builder.OpenComponent<Counter>(33);
                // Counter takes double values, so the integer quantity is cast; changes come back
                // as int through counterValueChanged.
                __builder.AddAttribute(34, nameof(Counter.counterValue), (double)vm.ProductQuantity);
                __builder.AddAttribute(35, nameof(Counter.minValue), 1.0);
                __builder.AddAttribute(36, nameof(Counter.UsedWithModal), true);
                __builder.AddAttribute(37, nameof(Counter.OnValueChanged), EventCallback.Factory.Create<int>(this, counterValueChanged));
                __builder.CloseComponent();
                __builder.OpenElement(38, "button");
                // addToCart is the step that can set formValid to false, which makes the group
                // messages above appear on the next render.
                __builder.AddAttribute(39, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, addToCart));
                __builder.AddAttribute(40, "class", "btn-primary w-inline-block");
                __builder.AddMarkupContent(41, "<div class=\"btn-text\">Add to basket</div>");
                __builder.CloseElement();
                __builder.CloseElement();
            }
            // Closes modal-content; the next line closes the outer modal-product-details div.
            __builder.CloseElement();
            __builder.CloseElement();
        }
    }
}
