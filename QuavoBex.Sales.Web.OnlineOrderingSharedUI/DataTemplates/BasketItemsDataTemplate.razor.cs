/*
 * Renders one basket line: product image, title, chosen options with any surcharges, a quantity
 * counter and the line total. The counter reports whole-number quantities back through
 * counterValueChanged. That method writes the value onto the bound order item and then hands the
 * item to the bag view model's quantity command. The counter's displayed value comes from the
 * separate ProductQuantity parameter, not from orderItem, so the parent must supply both.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using QuavoBex.Sales.Core.UIModels;
using QuavoBex.Sales.Core.ViewModels;

namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.DataTemplates
{
    public class BasketItemsDataTemplate : ComponentBase
    {

        [Inject]
        public BagPageViewModel _vm { get; set; }


        [Parameter]
        public BagOrderItemUIModel orderItem { get; set; }

        /// <summary>
        /// Passed to the Counter as its double counterValue. counterValueChanged does not update
        /// this parameter; it updates only orderItem.ProductQuantity.
        /// </summary>
        [Parameter]
        public double ProductQuantity { get; set; }

        /// <summary>
        /// The assignment must come before Execute so the command receives the item already
        /// carrying the new quantity. If the counter reports 3, orderItem.ProductQuantity becomes
        /// 3, and then the command runs with that item.
        /// </summary>
        private void counterValueChanged(int value)
        {
            orderItem.ProductQuantity = value;
            _vm.CmdQuantityChangedCommand.Execute(orderItem);

        }

        protected override void BuildRenderTree(RenderTreeBuilder __builder)
        {
            {
                __builder.OpenElement(0, "div");
                __builder.AddAttribute(1, "class", "boi-item");
                __builder.OpenElement(2, "div");
                __builder.AddAttribute(3, "id", "w-node-f39b4d33-66f8-13c5-9f68-7119e0cd09d8-4d40f499");
                __builder.AddAttribute(4, "class", "w-layout-layout boi-stack wf-layout-layout");
                __builder.OpenElement(5, "div");
                __builder.AddAttribute(6, "id", "w-node-f39b4d33-66f8-13c5-9f68-7119e0cd09d9-4d40f499");
                __builder.AddAttribute(7, "class", "w-layout-cell boi-stack-cell first");
                __builder.OpenElement(8, "img");
                __builder.AddAttribute(9, "src", orderItem.ProductImage);
                __builder.AddAttribute(10, "loading", "lazy");
                __builder.AddAttribute(11, "sizes", "(max-width: 479px) 50vw, (max-width: 991px) 200px, 800px");
                // The same image URL is listed for both widths, so the browser loads one file
                // whichever candidate it picks. With ProductImage "a.png" the value is "a.png
                // 500w,", a line break and indent, then "a.png 550w".
                __builder.AddAttribute(12, "srcset", orderItem.ProductImage + " 500w,\r\n                    " + orderItem.ProductImage+" 550w");
                __builder.AddAttribute(13, "alt", orderItem.ProductTitle);
                __builder.AddAttribute(14, "class", "boi-item-img");
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(15, "\r\n        ");
                __builder.OpenElement(16, "div");
                __builder.AddAttribute(17, "id", "w-node-f39b4d33-66f8-13c5-9f68-7119e0cd09da-4d40f499");
                __builder.AddAttribute(18, "class", "w-layout-cell boi-stack-cell");
                __builder.OpenElement(19, "h4");
                __builder.AddAttribute(20, "class", "boi-item-heading");
                __builder.AddContent(21, orderItem.ProductTitle);
                __builder.CloseElement();
                __builder.AddMarkupContent(22, "\r\n            ");
                __builder.OpenElement(23, "ul");
                __builder.AddAttribute(24, "role", "list");
                __builder.AddAttribute(25, "class", "boi-item-contains-list");
                // ProductOptions is iterated with foreach, so it must not be null; an empty list
                // renders an empty ul. The sequence numbers inside the loop repeat on each pass,
                // which is the normal numbering for loop content.
                foreach (OptionItemUIModel optionItem in orderItem.ProductOptions)
                {
                    __builder.OpenElement(26, "li");
                    __builder.AddAttribute(27, "class", "boi-cl-item");
                    __builder.OpenElement(28, "div");
                    __builder.AddAttribute(29, "class", "boi-cl-item-text");
                    __builder.AddContent(30, optionItem.Name);

                    // Only options with a positive price show a surcharge; a zero or negative
                    // price shows the name alone. With Currency "£" and Price 1.5 the span reads "
                    // (+£1.50) ", since the price always has two decimals.
                    if (optionItem.Price > 0.0M)
                    {
                        __builder.OpenElement(31, "span");
                        __builder.AddAttribute(32, "class", "boi-cl-item-text-span");
                        __builder.AddContent(33, " (+");
                        __builder.AddContent(34, optionItem.Currency);
                        __builder.AddContent(35, optionItem.Price.ToString("0.00"));
                        __builder.AddContent(36, ") ");
                        __builder.CloseElement();
                    }
                    __builder.CloseElement();
                    __builder.CloseElement();
                }
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(37, "\r\n        ");
                __builder.OpenElement(38, "div");
                __builder.AddAttribute(39, "id", "w-node-_12fd836e-a211-694c-a09e-35f7e0d96d80-4d40f499");
                __builder.AddAttribute(40, "class", "w-layout-cell boi-stack-cell");
                __builder.AddAttribute(41, "style", "align-items:unset;");
                __builder.OpenElement(42, "div");
                __builder.AddAttribute(43, "class", "counter-module negative-margin w-embed");
                __builder.OpenComponent<Web.OnlineOrderingSharedUI.Components.Counter>(44);
                __builder.AddAttribute(45, "counterValue", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<System.Double>(ProductQuantity));
                // The EventCallback<int> is created with this component as receiver, so the basket
                // line re-renders after counterValueChanged runs.
                __builder.AddAttribute(46, "OnValueChanged", Microsoft.AspNetCore.Components.CompilerServices.RuntimeHelpers.TypeCheck<Microsoft.AspNetCore.Components.EventCallback<System.Int32>>(Microsoft.AspNetCore.Components.EventCallback.Factory.Create<System.Int32>(this, counterValueChanged)));
                __builder.CloseComponent();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.AddMarkupContent(47, "\r\n        ");
                __builder.OpenElement(48, "div");
                __builder.AddAttribute(49, "id", "ml-1rem w-node-_93d74a23-0355-a9c6-abc3-6ea95748051b-4d40f499");
                __builder.AddAttribute(50, "class", "w-layout-cell boi-stack-cell");
                __builder.OpenElement(51, "div");
                __builder.AddAttribute(52, "class", "boi-item-price");
                __builder.AddAttribute(53, "style", "text-align:center");
                __builder.AddContent(54, orderItem.ProductCurrencySymbol);
                __builder.AddContent(55, " ");
                // Formatted with two fixed decimals using the current culture, so 12.5 shows as
                // 12.50 with that culture's decimal separator.
                __builder.AddContent(56, orderItem.ProductTotal.ToString("0.00"));
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
                __builder.CloseElement();
            }

        }
    }
}
