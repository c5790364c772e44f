/*
 * Renders a product option group in which each item has a plus and minus counter, and keeps a
 * selection list of the items with a quantity above zero. OnInitializedAsync seeds that list from
 * ValuesList and validates it. The plus and minus handlers change quantities, revalidate, notify
 * the parent through OnCountersItemsValueChanged and ask for a render. validateInput checks the
 * sum of quantities, not the number of items, against minQuantity and maxQuantity and also sets
 * the flags that disable buttons. BuildRenderTree draws one row per item with a Counter component
 * fed the item's Quantity and the group limits.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System;
using QuavoBex.Sales.Web.OnlineOrderingSharedUI.UIModels;
using QuavoBex.Sales.Core.UIModels;

namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.Components
{
    public class ProducDetails_CounterItemsGroup : ComponentBase
    {
        [Parameter]
        public EventCallback<XSelectionGroupResultModel> OnCountersItemsValueChanged { get; set; }

        [Parameter]
        public string Label { get; set; } = "";
        [Parameter]
        public string infoLabel { get; set; } = "";

        [Parameter]
        public bool isRequired { get; set; }

        /// <summary>
        /// maxQuantity caps the total of all quantities in the group, not each item; 0 means no
        /// cap.
        /// </summary>
        [Parameter]
        public short maxQuantity { get; set; }
        /// <summary>
        /// minQuantity is the least total quantity; OnInitializedAsync raises it from 0 to 1 for a
        /// required group.
        /// </summary>
        [Parameter]
        public short minQuantity { get; set; }
        [Parameter]
        public List<OptionItemUIModel> ValuesList { get; set; }

        [Parameter]
        public List<OptionItemUIModel> InitValues { get; set; }


        /// <summary>
        /// Set by any plus or minus click or by focus leaving the group; the invalid style waits
        /// for it.
        /// </summary>
        private bool isDirty { get; set; }

        /// <summary>
        /// True while the total equals a nonzero maxQuantity; the same flag goes to every row's
        /// Counter, so reaching the cap disables all plus buttons at once.
        /// </summary>
        public bool disablePlusButtons { get; set; }
        /// <summary>
        /// Set by validateInput when the total equals a nonzero minQuantity.
        /// </summary>
        public bool disableMinButtons { get; set; }

        /// <summary>
        /// Decides whether the infoLabel line shows under the heading of a required group.
        /// </summary>
        public bool ShowState { get; set; } = true;


        /// <summary>
        /// Holds the selected items in value and the result of validateInput in valid.
        /// </summary>
        private CounterItemsGroupResultModel<OptionItemUIModel> _inputResult = new CounterItemsGroupResultModel<OptionItemUIModel>();

        public CounterItemsGroupResultModel<OptionItemUIModel> InputResult
        {
            get { return _inputResult; }
            set
            {
                if (_inputResult != value)
                {
                    _inputResult = value;
                }
            }
        }

        protected override async Task OnInitializedAsync()
        {
            if (minQuantity == 0 && isRequired)
                minQuantity = 1;

            // Selections start with the items that already have a quantity, and the limits are
            // checked against them.
            InputResult.value = ValuesList.Where(item => item.Quantity > 0).ToList();
            // Validating here sets valid and the button flags before the first render, while
            // isDirty stays false so no invalid style shows yet.
            validateInput();

            await base.OnInitializedAsync();
        }


        /// <summary>
        /// Adds one to an item unless the group total is already at maxQuantity. A refused click
        /// still marks the group dirty, revalidates and notifies the parent.
        /// </summary>
        private void OnPlusCounterValueClicked(OptionItemUIModel item)
        {
            var foundItem = ValuesList.Find(x => x.ProductVariantStr == item.ProductVariantStr);

            // With maxQuantity 3 and a total of 2, 2 <= 2 so the click is taken and the total
            // becomes 3; at 3 the next click is refused.
            if (InputResult.value.Sum(i => i.Quantity) <= maxQuantity - 1 || maxQuantity == 0)
            {
                // An item already in the list is matched by its variant and its quantity is raised
                // in place; a new item gets its own Quantity raised before it is added.
                var index = InputResult.value.FindIndex(0, InputResult.value.Count, i => i.ProductVariantStr == item.ProductVariantStr);
                if (index < 0)
                {
                    item.Quantity++;
                    InputResult.value.Add(item);
                }
                else InputResult.value.ElementAt(index).Quantity++;

            }

            isDirty = true;
            validateInput();
            // A valid total hides the info line; this handler never shows it again, only the minus
            // handler does.
            if (InputResult.valid == true)
                ShowState = false;


            //Call parent Event
            OnCountersItemsValueChanged.InvokeAsync(new XSelectionGroupResultModel { ChangedItem = foundItem, ResultList = InputResult.value });
            StateHasChanged();

        }

        /// <summary>
        /// Removes one from an item only when its ValuesList match is in the selection, compared
        /// with ==. For an item not selected no quantity changes, but the group is still marked
        /// dirty, revalidated and reported.
        /// </summary>
        private void OnMinsCounterValueClicked(OptionItemUIModel item)
        {
            var checkedItem = ValuesList.Find(x => x.ProductVariantStr == item.ProductVariantStr);

            if (InputResult.value.Where(s => s != null && s == checkedItem).Count() > 0)
            {
                int index = InputResult.value.FindIndex(0, InputResult.value.Count, i => i.ProductVariantStr == item.ProductVariantStr);
                // A quantity above one is lowered in place, so 2 becomes 1 and the item stays
                // selected. At 1 the clicked item's own Quantity drops to 0 and its entry is
                // removed, so it leaves the selection when its count reaches zero.
                if (InputResult.value.ElementAt(index).Quantity > 1)
                    InputResult.value.ElementAt(index).Quantity--;
                else
                {
                    item.Quantity--;
                    InputResult.value.RemoveAt(index);
                }
                    
                
            }

            isDirty = true;
            validateInput();
            // Unlike the plus handler, this sets ShowState both ways, so an invalid total brings
            // the info line back.
            ShowState = !(InputResult.valid == true);

            //Call parent Event
            OnCountersItemsValueChanged.InvokeAsync(new XSelectionGroupResultModel { ChangedItem = checkedItem, ResultList = InputResult.value });
            StateHasChanged();


        }

        /// <summary>
        /// Runs when focus leaves the focusable group container; after a 100 ms wait it marks the
        /// group dirty and validates, so the following render can show the in-valid class.
        /// </summary>
        private async Task HandleGroupBoxBlur()
        {
            await Task.Delay(100);
            isDirty = true;
            validateInput();
        }

        private void validateInput()
        {
            // Quantities are summed across items: two of one item and one of another make a total
            // of 3.
            var totalSelectedQuatity = InputResult.value.Sum(op => op.Quantity);
            if (isRequired)
            {
                // For a required group with minQuantity 1 and maxQuantity 3, totals 1 to 3 are
                // valid and 0 or 4 are not; a zero maxQuantity drops the upper check.
                InputResult.valid = isRequired &&
                                                totalSelectedQuatity > 0 &&
                                                totalSelectedQuatity >= minQuantity &&
                                                (maxQuantity != 0 ? totalSelectedQuatity <= maxQuantity : true);
            }
            else
            {
                InputResult.valid = totalSelectedQuatity >= minQuantity &&
                (maxQuantity != 0 ? totalSelectedQuatity <= maxQuantity : true);
            }


            // The plus flag is set exactly at the cap; at any other total both flags are cleared
            // first and the min flag is then decided by the next check.
            if (maxQuantity != 0 && totalSelectedQuatity == maxQuantity)
                disablePlusButtons = true;
            else
            {
                disablePlusButtons = false;
                disableMinButtons = false;
            }
            // With minQuantity 1 and a total of 1 the min flag is set; a minQuantity of 0 never
            // sets it.
            if (minQuantity != 0 && totalSelectedQuatity == minQuantity)
                disableMinButtons = true;
            else
            {
                disableMinButtons = false;
            }

        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "product-details-section " + (isDirty && !InputResult.valid ? "in-valid" : "valid"));
            builder.AddAttribute(2, "onblur", EventCallback.Factory.Create<FocusEventArgs>(this, HandleGroupBoxBlur));
            builder.AddAttribute(3, "tabindex", "0");

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "pds-header");
            builder.AddAttribute(6, "id", Label);
            builder.OpenElement(7, "h4");
            builder.AddAttribute(8, "class", "pds-heading");
            builder.AddContent(9, Label);
            if (ShowState && isRequired)
            {
                builder.AddMarkupContent(10, "<br>");
                builder.OpenElement(11, "span");
                builder.AddAttribute(12, "class", "pds-heading-span");
                builder.AddContent(13, infoLabel);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.AddMarkupContent(14, "\r\n        ");
            builder.OpenElement(15, "div");
            builder.AddAttribute(16, "class", "pds-badge " + (isRequired ? " required" : ""));
            builder.AddContent(17, isRequired ? "Required" : "Optional");
            builder.CloseElement();
            builder.CloseElement();
            builder.AddMarkupContent(18, "\r\n    ");

            builder.OpenElement(19, "div");
            builder.AddAttribute(20, "class", "pds-list");
            foreach (var value in ValuesList)
            {
                // The limits and the item's Quantity go to the Counter as doubles. The selection
                // holds the ValuesList objects themselves when filled by this component, so a
                // quantity raised in the list shows in this row's counterValue.
                double maxValue = maxQuantity;
                double minValue = minQuantity;
                double counterValue = value.Quantity;

                builder.OpenElement(21, "div");
                builder.AddAttribute(22, "class", "pds-item pdsi-counter");
                builder.OpenElement(23, "div");
                builder.AddAttribute(24, "id", "w-node-_4962abad-d6a4-4a3b-3ba2-10a7bcf759f1-08593f6d");
                builder.AddAttribute(25, "class", "w-layout-layout pds-item-stack wf-layout-layout");

                builder.OpenElement(26, "div");
                builder.AddAttribute(27, "id", "w-node-_4962abad-d6a4-4a3b-3ba2-10a7bcf759f2-08593f6d");
                builder.AddAttribute(28, "class", "w-layout-cell pds-item-cell");
                builder.OpenElement(29, "div");
                builder.AddAttribute(30, "class", "pds-item-text");
                builder.AddContent(31, value.Name);
                builder.CloseElement();
                builder.AddMarkupContent(32, "\r\n                        ");
                builder.OpenElement(33, "div");
                // Calories appear twice per row, here in the text cell with the dip class and
                // again in the separate kcal cell.
                builder.AddAttribute(34, "class", "pds-item-kcal dip");
                builder.AddContent(35, value.Calories);
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(36, "\r\n                    ");

                builder.OpenElement(37, "div");
                builder.AddAttribute(38, "id", "w-node-_4962abad-d6a4-4a3b-3ba2-10a7bcf759f7-08593f6d");
                builder.AddAttribute(39, "class", "w-layout-cell pds-item-cell");
                if (!value.ZeroPrice)
                {
                    builder.OpenElement(40, "div");
                    builder.AddAttribute(41, "class", "pds-item-price");
                    builder.AddContent(42, "+");
                    builder.AddContent(43, value.Currency + value.Price.ToString("0.00"));
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.AddMarkupContent(44, "\r\n                    ");

                builder.OpenElement(45, "div");
                builder.AddAttribute(46, "id", "w-node-_4962abad-d6a4-4a3b-3ba2-10a7bcf759fa-08593f6d");
                builder.AddAttribute(47, "class", "w-layout-cell pds-item-cell pds-item-cell-kcal");
                builder.OpenElement(48, "div");
                builder.AddAttribute(49, "class", "pds-item-kcal");
                builder.AddContent(50, value.Calories);
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(51, "\r\n                    ");

                builder.OpenComponent<Counter>(52);
                builder.AddAttribute(53, "customClass", "modal-counter");
                builder.AddAttribute(54, "UsedWithModal", true);
                builder.AddAttribute(55, "plusButtonDisabled", disablePlusButtons);
                // Each lambda captures this pass's loop variable, so a plus or minus click acts on
                // the row's own item.
                builder.AddAttribute(56, "OnMinusClikced", EventCallback.Factory.Create(this, () => OnMinsCounterValueClicked(value)));
                builder.AddAttribute(57, "OnPlusClicked", EventCallback.Factory.Create(this, () => OnPlusCounterValueClicked(value)));
                builder.AddAttribute(58, "maxValue", maxValue);
                builder.AddAttribute(59, "minValue", minValue);
                builder.AddAttribute(60, "counterValue", counterValue);
                builder.CloseComponent();
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
