/*
 * Renders a list of checkbox options, keeps the checked ones in a shared result model, checks the
 * selected count against the required flag and the minimum and maximum, and reports the result to
 * the parent through OnValueChanged. On initialization any InitValues are copied into the
 * selection, which is then validated and sent to the parent. Each checkbox change adds or removes
 * one entry, marks the group dirty, revalidates and notifies the parent. A blur on the group
 * container also marks it dirty and revalidates. The invalid styling appears only after one of
 * these steps has set isDirty. Options are matched to selected entries by calling Equals on their
 * value.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using QuavoBex.Sales.Web.OnlineOrderingSharedUI.UIModels;

namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.Components
{
    public class ProducDetails_CustomizableCheckBoxGroup<T> : ComponentBase
    {
        /// <summary>
        /// Comes from a cascading value supplied by an ancestor component, not from an attribute
        /// set by the parent.
        /// </summary>
        [CascadingParameter] Blazored.Modal.Services.IModalService Modal { get; set; }
        [Parameter] public EventCallback<CustomizableCheckBoxGroupResultModel<T>> OnValueChanged { get; set; }
        [Parameter] public string Label { get; set; } = "";
        [Parameter] public string infoLabel { get; set; } = "";
        /// <summary>
        /// The options shown, one row each; the selection in InputResult is kept separately and
        /// matched back to these rows by value.
        /// </summary>
        [Parameter] public List<ResultItemModel<T>> ValuesList { get; set; } = new List<ResultItemModel<T>>();
        /// <summary>
        /// Zero means no upper limit, because validateInput skips the maximum check when this is 0.
        /// </summary>
        [Parameter] public int maxQuantity { get; set; }
        /// <summary>
        /// When isRequired is set and this is 0, OnInitializedAsync raises it to 1.
        /// </summary>
        [Parameter] public int minQuantity { get; set; }
        [Parameter] public List<ResultItemModel<T>> InitValues { get; set; } = new List<ResultItemModel<T>>();
        [Parameter] public bool isRequired { get; set; } = false;
        /// <summary>
        /// Keeps a group the user has not yet touched from being styled as invalid, even when its
        /// result is invalid.
        /// </summary>
        bool isDirty { get; set; }

        /// <summary>
        /// Starts with an empty selection marked valid, so a required group counts as valid until
        /// it is validated for the first time.
        /// </summary>
        CustomizableCheckBoxGroupResultModel<T> _inputResult = new CustomizableCheckBoxGroupResultModel<T>() { valuesList = new List<ResultItemModel<T>>(), valid = true };
        /// <summary>
        /// The setter raises OnValueChanged only when a different instance is assigned. The methods
        /// here change the existing instance's list and call OnValueChanged themselves instead.
        /// </summary>
        public CustomizableCheckBoxGroupResultModel<T> InputResult
        {
            get { return _inputResult; }
            set
            {
                if (_inputResult != value)
                {
                    _inputResult = value;
                    OnValueChanged.InvokeAsync(value);
                }
            }
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            // The "in-valid" class needs both isDirty and a failed validation; otherwise the
            // section gets "valid".
            builder.AddAttribute(1, "class", "product-details-section " + (isDirty && !InputResult.valid ? "in-valid" : "valid"));
            // The tabindex of 0 set below lets the div take focus, so it can raise the blur event.
            builder.AddAttribute(2, "onblur", EventCallback.Factory.Create<FocusEventArgs>(this, HandleGroupBoxBlur));
            builder.AddAttribute(3, "tabindex", "0");

            builder.OpenElement(4, "div");
            builder.AddAttribute(5, "class", "pds-header");
            builder.OpenElement(6, "h4");
            builder.AddAttribute(7, "class", "pds-heading");
            builder.AddContent(8, Label);
            if (infoLabel != "")
            {
                builder.AddMarkupContent(9, "<br>");
                builder.OpenElement(10, "span");
                builder.AddAttribute(11, "class", "pds-heading-span");
                builder.AddContent(12, infoLabel);
                builder.CloseElement();
            }
            builder.CloseElement();
            builder.OpenElement(13, "div");
            builder.AddAttribute(14, "class", "pds-badge " + (isRequired ? " required" : ""));
            builder.AddContent(15, isRequired ? "Required" : "Optional");
            builder.CloseElement();
            builder.CloseElement();

            builder.OpenElement(16, "div");
            builder.AddAttribute(17, "class", "pds-list");
            foreach (ResultItemModel<T> value in ValuesList)
            {
                // An option counts as selected when any selected entry's value is equal to it
                // under Equals, not only when it is the same object.
                bool isSelected = InputResult.valuesList.Find(item => item.value.Equals(value.value)) != null;

                builder.OpenElement(18, "div");
                builder.AddAttribute(19, "class", "pds-item-wrapper");

                builder.OpenElement(20, "div");
                builder.AddAttribute(21, "class", "pds-item pdsi-extra");
                builder.OpenElement(22, "div");
                builder.AddAttribute(23, "id", "w-node-_4962abad-d6a4-4a3b-3ba2-10a7bcf75a18-08593f6d");
                builder.AddAttribute(24, "class", "w-layout-layout pds-item-stack wf-layout-layout");
                builder.OpenElement(25, "div");
                builder.AddAttribute(26, "id", "w-node-_4962abad-d6a4-4a3b-3ba2-10a7bcf75a19-08593f6d");
                builder.AddAttribute(27, "class", "w-layout-cell pds-item-cell");
                builder.OpenElement(28, "label");
                builder.AddAttribute(29, "class", "w-checkbox pds-item-checkbox-container");
                builder.OpenElement(30, "input");
                builder.AddAttribute(31, "type", "checkbox");
                builder.AddAttribute(32, "id", value.value + "-id");
                builder.AddAttribute(33, "name", value.value + "-name");
                builder.AddAttribute(34, "data-name", value + "-name");
                builder.AddAttribute(35, "checked", InputResult.valuesList.Count() != 0 && isSelected);
                // The handler starts HandleInputChange and discards its task, so the callback does
                // not wait for the parent notification to finish.
                builder.AddAttribute(36, "onchange", EventCallback.Factory.Create<ChangeEventArgs>(this, (ChangeEventArgs eventArgs) => { _ = HandleInputChange(value, eventArgs); }));
                builder.AddAttribute(37, "value", value);
                builder.AddAttribute(38, "class", "w-checkbox-input pds-item-checkbox pds-item-options-checkbox");
                builder.CloseElement();
                builder.AddMarkupContent(39, "<div class=\"pds-item-checkbox-icon w-embed\"><svg xmlns=\"http://www.w3.org/2000/svg\" height=\"1em\" viewbox=\"0 0 448 512\"><path fill=\"currentColor\" d=\"M438.6 105.4c12.5 12.5 12.5 32.8 0 45.3l-256 256c-12.5 12.5-32.8 12.5-45.3 0l-128-128c-12.5-12.5-12.5-32.8 0-45.3s32.8-12.5 45.3 0L160 338.7 393.4 105.4c12.5-12.5 32.8-12.5 45.3 0z\"></path></svg></div>");
                builder.OpenElement(40, "span");
                builder.AddAttribute(41, "class", "pds-item-checkbox-label w-form-label");
                builder.AddAttribute(42, "for", "checkbox-4");
                builder.AddContent(43, value.value);
                builder.CloseElement();
                builder.CloseElement();
                builder.CloseElement();
                builder.AddMarkupContent(44, "<div id=\"w-node-_4962abad-d6a4-4a3b-3ba2-10a7bcf75a1f-08593f6d\" class=\"w-layout-cell pds-item-cell\"><div class=\"pds-item-price\">+£5.00</div></div>");
                builder.AddMarkupContent(45, "<div id=\"w-node-_4962abad-d6a4-4a3b-3ba2-10a7bcf75a22-08593f6d\" class=\"w-layout-cell pds-item-cell\"><div class=\"pds-item-kcal\">+40 kcal</div></div>");
                builder.CloseElement();
                builder.CloseElement();

                builder.OpenElement(46, "div");
                builder.AddAttribute(47, "data-src", "#modal-product-extra");
                builder.AddAttribute(48, "data-fancybox", "");
                // The customize button is marked active only for options that are currently
                // selected.
                builder.AddAttribute(49, "class", "pds-item-cta " + (isSelected ? " active" : ""));
                builder.AddAttribute(50, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, () => { _ = ShowCustomizationItemsListModal(value); }));
                builder.AddMarkupContent(51, "<div class=\"pds-item-cta-text\">Customize this item</div>");
                builder.AddMarkupContent(52, "<div class=\"pds-item-cta-icon w-embed\"><svg xmlns=\"http://www.w3.org/2000/svg\" height=\"1em\" viewbox=\"0 0 320 512\"><path fill=\"currentColor\" d=\"M305 239c9.4 9.4 9.4 24.6 0 33.9L113 465c-9.4 9.4-24.6 9.4-33.9 0s-9.4-24.6 0-33.9l175-175L79 81c-9.4-9.4-9.4-24.6 0-33.9s24.6-9.4 33.9 0L305 239z\"></path></svg></div>");
                builder.CloseElement();

                builder.CloseElement();
            }
            builder.CloseElement();

            builder.CloseElement();
        }

        /// <summary>
        /// For example, a required group with minQuantity 0 gets a minimum of 1. When InitValues
        /// has entries, their references are added to the selection. It is then validated and
        /// isDirty is set, so an invalid starting selection is styled as invalid at once. The
        /// parent is notified without waiting for the result.
        /// </summary>
        protected override Task OnInitializedAsync()
        {
            minQuantity = (minQuantity == 0 && isRequired) ? 1 : minQuantity;
            if (InitValues.Count() > 0) {
                InitValues.ForEach(item => {
                    InputResult.valuesList.Add(item);
                });
                validateInput();
                isDirty = true;
                OnValueChanged.InvokeAsync(InputResult);
            }
            return base.OnInitializedAsync();
        }
        /// <summary>
        /// The checkbox change gives a boolean in e.Value. A checked box adds a new entry that
        /// holds only the option's value and an empty customization list, not the ValuesList item.
        /// An unchecked box removes the first entry whose value equals the option's value.
        /// Validation always runs before the parent is notified, so the parent sees an up-to-date
        /// valid flag.
        /// </summary>
        async Task HandleInputChange(ResultItemModel<T> value, ChangeEventArgs e)
        {
            if (e.Value != null && ((bool)e.Value))
            {
                InputResult.valuesList.Add(new ResultItemModel<T>()
                    {
                        value = value.value,
                        CustomizationsList = new List<T>()
                    }
                );
            }
            else
            {
                var removable = InputResult.valuesList.Find(item => item.value.Equals(value.value));
                if (removable != null)
                {
                    InputResult.valuesList.Remove(removable);
                }
            }
            isDirty = true;
            validateInput();
            await OnValueChanged.InvokeAsync(InputResult);
        }
        /// <summary>
        /// After a 100 ms delay, marks the group dirty and revalidates. The parent is not notified;
        /// the callback created with this component as receiver re-renders the component when it
        /// finishes.
        /// </summary>
        async Task HandleGroupBoxBlur()
        {
            await Task.Delay(100);
            isDirty = true;
            validateInput();
        }
        /// <summary>
        /// For a required group the count must be above zero and within the limits. For example,
        /// with min 1 and max 3, 0 or 4 selected is invalid and 2 is valid. A group that is not
        /// required needs only the limits, so with min 0 and max 0 any count, including none, is
        /// valid.
        /// </summary>
        void validateInput()
        {
            if (isRequired)
            {
                if (InputResult.valuesList.Count() > 0
                    && InputResult.valuesList.Count() >= minQuantity
                    && (maxQuantity != 0 ? InputResult.valuesList.Count() <= maxQuantity : true))
                {
                    InputResult.valid = true;
                }
                else
                {
                    InputResult.valid = false;
                }
            }
            else
            {
                if (InputResult.valuesList.Count() >= minQuantity
                    && (maxQuantity != 0 ? InputResult.valuesList.Count() <= maxQuantity : true))
                {
                    InputResult.valid = true;
                }
                else
                {
                    InputResult.valid = false;
                }

            }
        }
        private async Task ShowCustomizationItemsListModal(ResultItemModel<T> item)
        {
            var currentItemModel = InputResult.valuesList.Find(x => x.value.Equals(item.value));
        }
    }
}
