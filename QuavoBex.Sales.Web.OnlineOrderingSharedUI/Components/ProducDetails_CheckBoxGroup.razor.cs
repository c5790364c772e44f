/*
 * Renders a product option group as a list of checkboxes and keeps a selection list of the ticked
 * items, which goes to the parent through OnCheckBoxGrpValueChanged after each click.
 * OnInitializedAsync seeds the selection from the items' own checked flags and InitValues.
 * HandleInputChange then adds or removes items as boxes are clicked, refusing ticks beyond
 * maxQuantity and leaving items that carry child options alone. validateInput checks the item
 * count against minQuantity and maxQuantity. The result, with isDirty and ShowState, decides the
 * invalid style and whether the info label shows, while each item's IsChecked decides what its box
 * shows.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Collections.Generic;
using System.Threading.Tasks;
using System;
using QuavoBex.Sales.Web.OnlineOrderingSharedUI.UIModels;
using QuavoBex.Sales.Core.UIModels;
using System.Linq;

namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.Components
{
    public class ProducDetails_CheckBoxGroup : ComponentBase
    {
        [Parameter]
        public EventCallback<XSelectionGroupResultModel> OnCheckBoxGrpValueChanged { get; set; }


        [Parameter]
        public string Label { get; set; }
        [Parameter]
        public string infoLabel { get; set; }

        /// <summary>
        /// A maxQuantity of 0 means no upper limit: both HandleInputChange and validateInput skip
        /// the cap when it is zero.
        /// </summary>
        [Parameter]
        public short maxQuantity { get; set; }
        /// <summary>
        /// minQuantity is raised from 0 to 1 in OnInitializedAsync when the group is required, so a
        /// required group needs at least one tick.
        /// </summary>
        [Parameter]
        public short minQuantity { get; set; }
        [Parameter]
        public bool isRequired { get; set; }

        [Parameter]
        public List<OptionItemUIModel> ValuesList { get; set; }

        [Parameter]
        public List<OptionItemUIModel> InitValues { get; set; } = new List<OptionItemUIModel>();



        /// <summary>
        /// isDirty is set by an accepted tick or by focus leaving the group; until then the group
        /// is drawn with the valid class even if the selection breaks the limits.
        /// </summary>
        private bool isDirty { get; set; }
        /// <summary>
        /// ShowState decides whether the infoLabel line appears under the heading of a required
        /// group. An accepted tick that makes the group valid hides it, and an untick that makes it
        /// invalid shows it again.
        /// </summary>
        public bool ShowState { get; set; } = true;

        /// <summary>
        /// Counts the clicks whose tick was not taken, so their boxes are drawn anew without it.
        /// </summary>
        private int untakenClicks;
        

        /// <summary>
        /// Holds the current selection in value and its validity in valid; the setter replaces it
        /// only when a different value is given.
        /// </summary>
        private CheckBoxGroupResultModel<OptionItemUIModel> _inputResult = new CheckBoxGroupResultModel<OptionItemUIModel>();
        public CheckBoxGroupResultModel<OptionItemUIModel> InputResult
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

            // Selections start with the items already checked and those given in InitValues, which
            // are ticked as a click ticks them; like a click, this leaves out an item with options
            // of its own.
            InputResult.value = ValuesList.Where(item => (item.IsChecked || InitValues.Any(init => init.ProductVariantStr == item.ProductVariantStr))
                && (item.ChildOption?.OptionItems?.Count ?? 0) == 0).ToList();
            // Seeded items get the same IsChecked and Quantity a click gives, so they draw ticked
            // and match items ticked later.
            InputResult.value.ForEach(item => { item.IsChecked = true; item.Quantity = 1; });

            await base.OnInitializedAsync();
        }



        private void HandleInputChange(OptionItemUIModel value, ChangeEventArgs e)
        {

            // The clicked item is looked up again in ValuesList by its variant string. This match
            // decides the child-option check and is sent to the parent as the changed item; if
            // nothing matches it is null and the item counts as having no child options.
            var foundItem = ValuesList.Find(x => x.ProductVariantStr == value.ProductVariantStr);

            // && binds tighter than ||, so this reads: a tick, and either room under maxQuantity
            // or no cap. Count <= maxQuantity - 1 means fewer than maxQuantity items are selected:
            // with maxQuantity 3 a tick is taken at 2 selected and refused at 3, and a refused
            // tick falls to the else branch.
            if (e.Value != null && (bool)e.Value == true && InputResult.value.Count <= maxQuantity - 1 || e.Value != null && (bool)e.Value == true && maxQuantity == 0)
            {

                // Items with child options are neither added nor removed here, so their IsChecked
                // stays as it was.
                if ((foundItem?.ChildOption?.OptionItems?.Count ?? 0) == 0)
                {
                    InputResult.value.Add(value);
                    value.IsChecked = true;
                    value.Quantity = 1; // for checkbox

                    // Only an accepted tick marks the group dirty; an untick validates without
                    // setting it.
                    isDirty = true;
                    validateInput();
                    if (InputResult.valid == true)
                        ShowState = false;
                }


            }
            else
            {
                // This branch takes unticks and also ticks refused for lack of room. For a refused
                // tick the item is not in the selection, so Remove finds nothing and the item is
                // just set back to unchecked.
                if ((foundItem?.ChildOption?.OptionItems?.Count ?? 0) == 0)
                {
                    InputResult.value.Remove(value);
                    value.IsChecked = false;
                    value.Quantity = 0; // for checkbox

                    validateInput();
                    if (InputResult.valid == false)
                        ShowState = true;
                }
            }



            // The browser has already flipped the box. When the click's new state differs from
            // IsChecked, as for a refused tick or a click on an item with child options, the
            // counter changes, every input gets a new key in the next render and the boxes are
            // rebuilt from IsChecked.
            if (e.Value is bool ticked && ticked != value.IsChecked)
                untakenClicks++;

            //Call parent Event
            OnCheckBoxGrpValueChanged.InvokeAsync( new XSelectionGroupResultModel { ChangedItem = foundItem, ResultList = InputResult.value });

        }

        /// <summary>
        /// Runs when focus leaves the group container, which is focusable through tabindex 0. After
        /// a 100 ms wait it marks the group dirty and validates, so the render that follows applies
        /// the in-valid class if the limits are broken.
        /// </summary>
        private async Task HandleGroupBoxBlur()
        {
            await Task.Delay(100);
            isDirty = true;
            validateInput();
        }

        /// <summary>
        /// Sets InputResult.valid from the number of selected items; a zero maxQuantity removes the
        /// upper bound. A required group also needs a count above zero: with minQuantity 2 and
        /// maxQuantity 4, counts 2 to 4 are valid and 1 or 5 are not.
        /// </summary>
        private void validateInput()
        {
            if (isRequired)
            {
                InputResult.valid = InputResult.value.Count() > 0 &&
                InputResult.value.Count() >= minQuantity &&
                (maxQuantity != 0 ? InputResult.value.Count() <= maxQuantity : true);
            }
            else
            {
                InputResult.valid = InputResult.value.Count() >= minQuantity &&
                (maxQuantity != 0 ? InputResult.value.Count() <= maxQuantity : true);
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            // The invalid style waits for isDirty, so an untouched group with too few ticks is not
            // flagged.
            builder.AddAttribute(1, "class", "product-details-section " + (isDirty && !InputResult.valid ? "in-valid" : "valid"));
            builder.AddAttribute(2, "onblur", EventCallback.Factory.Create<FocusEventArgs>(this, HandleGroupBoxBlur));
            builder.AddAttribute(3, "tabindex", "0");

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "pds-header");
            builder.AddAttribute(6, "id", Label);
            builder.OpenElement(7, "h4");
            builder.AddAttribute(8, "class", "pds-heading");
            builder.AddContent(9, Label);
            // The info line shows only for a required group and only while ShowState is set.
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
                builder.OpenElement(21, "div");
                builder.AddAttribute(22, "class", "pds-item pdsi-checkbox");
                builder.OpenElement(23, "div");
                builder.AddAttribute(24, "id", "w-node-_4962abad-d6a4-4a3b-3ba2-10a7bcf759ca-08593f6d");
                builder.AddAttribute(25, "class", "w-layout-layout pds-item-stack wf-layout-layout");

                builder.OpenElement(26, "div");
                builder.AddAttribute(27, "id", "w-node-_4962abad-d6a4-4a3b-3ba2-10a7bcf759cb-08593f6d");
                builder.AddAttribute(28, "class", "w-layout-cell pds-item-cell");
                builder.OpenElement(29, "label");
                builder.AddAttribute(30, "class", "w-checkbox pds-item-checkbox-container");
                builder.OpenElement(31, "input");
                // The key pairs the option with untakenClicks, so a change of the counter makes
                // the diff drop and recreate each input instead of patching it, and the new input
                // takes its checked state from IsChecked.
                builder.SetKey((value.OptionID, untakenClicks));
                builder.AddAttribute(32, "type", "checkbox");
                builder.AddAttribute(33, "id", $"{value.OptionID}-id");
                builder.AddAttribute(34, "name", value.Name);
                builder.AddAttribute(35, "checked", value.IsChecked);
                // The lambda captures the loop variable; a C# foreach gives each pass its own
                // variable, so each box reports its own item.
                builder.AddAttribute(36, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, args => HandleInputChange(value, args)));
                builder.AddAttribute(37, "value", value.ProductVariantID);
                builder.AddAttribute(38, "class", "w-checkbox-input pds-item-checkbox");
                builder.CloseElement();
                builder.AddMarkupContent(39, "\r\n                            ");
                builder.AddMarkupContent(40, "<div class=\"pds-item-checkbox-icon w-embed\"><svg xmlns=\"http://www.w3.org/2000/svg\" height=\"1em\" viewbox=\"0 0 448 512\"><path fill=\"currentColor\" d=\"M441 103c9.4 9.4 9.4 24.6 0 33.9L177 401c-9.4 9.4-24.6 9.4-33.9 0L7 265c-9.4-9.4-9.4-24.6 0-33.9s24.6-9.4 33.9 0l119 119L407 103c9.4-9.4 24.6-9.4 33.9 0z\"></path></svg></div>\r\n                            ");
                builder.OpenElement(41, "span");
                builder.AddAttribute(42, "class", "pds-item-checkbox-label w-form-label");
                builder.AddAttribute(43, "for", "checkbox-5");
                builder.AddContent(44, value.Name);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(45, "\r\n                    ");

                builder.OpenElement(46, "div");
                builder.AddAttribute(47, "id", "w-node-_4962abad-d6a4-4a3b-3ba2-10a7bcf759d1-08593f6d");
                builder.AddAttribute(48, "class", "w-layout-cell pds-item-cell");
                // The add-on price is printed only when it is not a zero price.
                if (!value.ZeroPrice)
                {
                    builder.OpenElement(49, "div");
                    builder.AddAttribute(50, "class", "pds-item-price");
                    builder.AddContent(51, "+");
                    // The price follows Currency with two decimals in the current culture: a
                    // Currency of "$" and a Price of 1.5 give "+$1.50".
                    builder.AddContent(52, value.Currency + value.Price.ToString("0.00"));
                    builder.CloseElement();
                }
                builder.CloseElement();
                builder.AddMarkupContent(53, "\r\n                    ");

                builder.OpenElement(54, "div");
                builder.AddAttribute(55, "id", "w-node-_4962abad-d6a4-4a3b-3ba2-10a7bcf759d4-08593f6d");
                builder.AddAttribute(56, "class", "w-layout-cell pds-item-cell");
                builder.OpenElement(57, "div");
                builder.AddAttribute(58, "class", "pds-item-kcal");
                builder.AddContent(59, value.Calories);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();

                // An item's chosen child options are summarised in a smaller, indented line under
                // its row when SelectedChildOptionsVisible is set.
                if (value.SelectedChildOptionsVisible)
                {
                    builder.OpenElement(60, "div");
                    builder.AddAttribute(61, "class", "w-checkbox pds-item-checkbox-container");
                    builder.AddAttribute(62, "style", "font-size:12px;margin-left:20px;");
                    builder.AddContent(63, value.SelectedChildOptionsStr);
                    builder.CloseElement();
                }
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
