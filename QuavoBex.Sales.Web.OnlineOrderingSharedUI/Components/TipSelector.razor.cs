/*
 * Renders the tip percentages in ValuesList as a list of clickable links, each labelled like "15
 * %", and tracks the chosen one in TipValue. Clicks and the startup value both go through the
 * TipValue setter, which raises OnValueChanged without awaiting it.
 */
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.Components
{
    public class TipSelector : ComponentBase
    {
        private double _tipValue;

        [Parameter]
        public EventCallback<double> OnValueChanged { get; set; }

        [Parameter]
        public double InitValue { get; set; }
        [Parameter]
        public double TipValue
        {
            get { return _tipValue; }
            set
            {
                // Reselecting the tip that is already active compares equal here, so no callback
                // fires.
                if (_tipValue != value)
                {
                    _tipValue = value;
                     OnValueChanged.InvokeAsync(value);
                }
            }
        }

        [Parameter]
        public List<double> ValuesList { get; set; } = new List<double>();

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "ul");
            builder.AddAttribute(1, "role", "list");
            builder.AddAttribute(2, "class", "tip-selector");
            foreach (var value in ValuesList)
            {
                builder.OpenElement(3, "li");
                builder.AddAttribute(4, "class", "tip-selector-item ");
                builder.OpenElement(5, "a");
                // Exact double match: with values 10, 15, 20 and TipValue 15, only the second link
                // gets the active class.
                builder.AddAttribute(6, "class", "tip-selector-item-link " + (TipValue == value ? "active" : ""));
                // Each loop iteration captures its own value, so every link reports its own
                // percentage.
                builder.AddAttribute(7, "onclick", EventCallback.Factory.Create<MouseEventArgs>(this, e => itemClicked(value)));
                builder.AddContent(8, value);
                builder.AddContent(9, " %");
                builder.CloseElement();
                builder.CloseElement();
            }
            builder.CloseElement();
        }

        protected override Task OnInitializedAsync()
        {
            // A non-zero InitValue raises OnValueChanged once at startup, while 0 equals the
            // field's default and raises nothing.
            TipValue = InitValue;
            return base.OnInitializedAsync();
        }
        public void itemClicked(double value)
        {
            TipValue = value;
        }
    }
}
