/*
 * Renders a single-choice option group whose checked state is kept on each option's IsChecked and
 * Quantity fields, not in the input elements. UpdateSelectedOption clears every option, checks the
 * clicked one only if it has no child option items, stores it in InputResult and sends the parent
 * the changed item, a result list and the previously checked priced option. Validity is recomputed
 * only when the container loses focus. Both validity and isDirty drive the section's styling. A
 * required group given an InitValue starts dirty and holds that value as valid.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using QuavoBex.Sales.Core.UIModels;
using QuavoBex.Sales.Web.OnlineOrderingSharedUI.UIModels;

namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.Components
{
    public class ProducDetails_RadioBtnsGroup : ComponentBase
    {
        [Parameter] public EventCallback<XSelectionGroupResultModel> OnRadioBtnsValueChanged { get; set; }
        [Parameter] public string Label { get; set; } = "";
        [Parameter] public string infoLabel { get; set; }
        [Parameter] public bool isRequired { get; set; } = false;
        [Parameter] public List<OptionItemUIModel> ValuesList { get; set; }
        [Parameter] public OptionItemUIModel InitValue { get; set; }
        bool isDirty { get; set; }
        bool isTouched { get; set; }
        /// <summary>
        /// Hides the infoLabel line under the heading once UpdateSelectedOption has checked an
        /// option.
        /// </summary>
        public bool ShowState { get; set; } = true;

        /// <summary>
        /// Starts with no value and marked valid, so the group is not styled as invalid before a
        /// blur.
        /// </summary>
        RadioBtnsGroupResultModel<OptionItemUIModel> _inputResult = new RadioBtnsGroupResultModel<OptionItemUIModel>() { valid = true };
        /// <summary>
        /// The setter only swaps the instance when it differs and, unlike the checkbox group,
        /// raises no event.
        /// </summary>
        public RadioBtnsGroupResultModel<OptionItemUIModel> InputResult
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
        public bool isValid { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "product-details-section " + (isDirty && !InputResult.valid ? "in-valid" : "valid"));
            builder.AddAttribute(2, "onblur", EventCallback.Factory.Create<FocusEventArgs>(this, HandleRadioBtnBlur));
            builder.AddAttribute(3, "tabindex", "0");

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "pds-header");
            // The label text is also used as the header's id.
            builder.AddAttribute(6, "id", Label);
            builder.OpenElement(7, "h4");
            builder.AddAttribute(8, "class", "pds-heading");
            builder.AddContent(9, Label);
            // The info line appears only for required groups and only until an option has been
            // checked.
            if (ShowState && isRequired)
            {
                builder.AddMarkupContent(10, "<br>");
                builder.OpenElement(11, "span");
                builder.AddAttribute(12, "class", "pds-heading-span");
                builder.AddContent(13, infoLabel);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.OpenElement(14, "div");
            builder.AddAttribute(15, "class", "pds-badge " + (isRequired ? " required" : ""));
            builder.AddContent(16, isRequired ? "Required" : "Optional");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(17, "div");
            builder.AddAttribute(18, "class", "pds-list");
            foreach (var value in ValuesList)
            {
                builder.OpenElement(19, "div");
                builder.AddAttribute(20, "class", "pds-item pdsi-radio");

                builder.OpenElement(21, "div");
                builder.AddAttribute(22, "id", "w-node-_4962abad-d6a4-4a3b-3ba2-10a7bcf75987-08593f6d");
                builder.AddAttribute(23, "class", "w-layout-layout pds-item-stack wf-layout-layout");

                builder.OpenElement(24, "div");
                builder.AddAttribute(25, "id", "w-node-_4962abad-d6a4-4a3b-3ba2-10a7bcf75988-08593f6d");
                builder.AddAttribute(26, "class", "w-layout-cell pds-item-cell");
                builder.OpenElement(27, "label");
                builder.AddAttribute(28, "class", "pds-item-radio-container w-radio");
                builder.OpenElement(29, "input");
                builder.AddAttribute(30, "type", "radio");
                builder.AddAttribute(31, "data-name", "Radio");
                // Each option gets a name built from its own Name, for example "Extra Cheese"
                // becomes "Name-Extra_Cheese;".
                builder.AddAttribute(32, "name", "Name-" + value.Name.Replace(" ", "_") + ";");
                builder.AddAttribute(33, "value", value.ProductVariantID);
                builder.AddAttribute(34, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, () => UpdateSelectedOption(value)));
                builder.AddAttribute(35, "class", "w-form-formradioinput pds-item-radio w-radio-input");
                // The checked attribute mirrors the option's IsChecked, which UpdateSelectedOption
                // sets, so each re-render redraws the selection from the model.
                builder.AddAttribute(36, "checked", value.IsChecked);
                builder.CloseElement();
                builder.AddMarkupContent(37, "<div class=\"pds-item-radio-icon w-embed\"><svg xmlns=\"http://www.w3.org/2000/svg\" height=\"1em\" viewbox=\"0 0 448 512\"><path fill=\"currentColor\" d=\"M441 103c9.4 9.4 9.4 24.6 0 33.9L177 401c-9.4 9.4-24.6 9.4-33.9 0L7 265c-9.4-9.4-9.4-24.6 0-33.9s24.6-9.4 33.9 0l119 119L407 103c9.4-9.4 24.6-9.4 33.9 0z\"></path></svg></div>");
                builder.OpenElement(38, "span");
                builder.AddAttribute(39, "class", "pds-item-radio-label w-form-label");
                builder.AddAttribute(40, "for", "radio");
                builder.AddContent(41, value.Name);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(42, "div");
                builder.AddAttribute(43, "id", "w-node-_4962abad-d6a4-4a3b-3ba2-10a7bcf7598e-08593f6d");
                builder.AddAttribute(44, "class", "w-layout-cell pds-item-cell");
                // The price is drawn only when ZeroPrice is false, formatted to two decimals after
                // the currency. For example, a price of 1.5 shows as "+" followed by the currency
                // and "1.50".
                if (!value.ZeroPrice)
                {
                    builder.OpenElement(45, "div");
                    builder.AddAttribute(46, "class", "pds-item-price");
                    builder.AddContent(47, "+");
                    builder.AddContent(48, value.Currency + value.Price.ToString("0.00"));
                    builder.CloseElement();
                }
                builder.CloseElement();

                builder.OpenElement(49, "div");
                builder.AddAttribute(50, "id", "w-node-_4962abad-d6a4-4a3b-3ba2-10a7bcf7598f-08593f6d");
                builder.AddAttribute(51, "class", "w-layout-cell pds-item-cell");
                builder.OpenElement(52, "div");
                builder.AddAttribute(53, "class", "pds-item-kcal");
                // Calories are shown as stored on the option, without added text or formatting.
                builder.AddContent(54, value.Calories);
                builder.CloseElement();
                builder.CloseElement();

                builder.CloseElement();

                // When the option has visible child selections, their summary text is shown under
                // the row.
                if (value.SelectedChildOptionsVisible)
                {
                    builder.OpenElement(55, "div");
                    builder.AddAttribute(56, "class", "w-checkbox pds-item-checkbox-container");
                    builder.AddAttribute(57, "style", "font-size:12px;margin-left:20px;");
                    builder.AddContent(58, value.SelectedChildOptionsStr);
                    builder.CloseElement();
                }

                builder.CloseElement();
            }
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// Only a required group uses InitValue here. It is stored as the result and marked dirty,
        /// but no option's IsChecked is changed.
        /// </summary>
        protected override Task OnInitializedAsync()
        {
            if (InitValue != null && isRequired)
            {
                isDirty = true;
                InputResult = new RadioBtnsGroupResultModel<OptionItemUIModel>() { valid = true,value = InitValue };
            }
            return base.OnInitializedAsync();
        }
        /// <summary>
        /// Tracing a click on B while A (price 1.50) is checked: the loop records A as
        /// previousSelected, looking it up by ProductVariantStr, then clears IsChecked and Quantity
        /// on every option. If B has no child option items, B is checked with quantity 1, stored in
        /// InputResult.value and put in the list. If B has two child items, nothing is checked and
        /// the list stays empty, but the parent still gets B as ChangedItem. When no priced option
        /// was checked, previousSelected is a new empty model, not null.
        /// </summary>
        public void UpdateSelectedOption(OptionItemUIModel value)
        {
            List<OptionItemUIModel> list = new List<OptionItemUIModel>();
            OptionItemUIModel previousSelected = new OptionItemUIModel();

            foreach (OptionItemUIModel option in ValuesList)
            {
                if (option.IsChecked && option.Price > 0)
                {
                    previousSelected = ValuesList.Find(x => x.ProductVariantStr == option.ProductVariantStr);
                }
                option.IsChecked = false;
                option.Quantity = 0;
            }

            var newCheckedItem = ValuesList.Find(x => x.ProductVariantStr == value.ProductVariantStr);
            // When the clicked option is the same object as its ValuesList entry, the loop above
            // has already cleared its IsChecked, so the child item count decides this branch.
            if ((newCheckedItem?.ChildOption?.OptionItems?.Count ?? 0) == 0 && !value.IsChecked)
            {
                list.Add(newCheckedItem);
                InputResult.value = newCheckedItem;
                value.IsChecked = true;
                value.Quantity = 1;
                isDirty = true;
                ShowState = false;
            }
            // The parent is notified on every click, whether or not an option was checked, and the
            // call is not awaited.
            OnRadioBtnsValueChanged.InvokeAsync(new XSelectionGroupResultModel(){ ChangedItem = newCheckedItem, ResultList = list, PreviousItem = previousSelected});
        }
        /// <summary>
        /// After a 100 ms delay, marks the group dirty and sets validity: valid when the group is
        /// not required, or when it is required and a value has been chosen. For example, a
        /// required group with no value becomes invalid and is then styled "in-valid".
        /// </summary>
        private async Task HandleRadioBtnBlur()
        {
            await Task.Delay(100);
            isDirty = true;
            if (isRequired && InputResult.value != null || !isRequired)
            {
                InputResult.valid = true;
            }
            else
            {
                InputResult.valid = false;
            }
        }
    }
}
