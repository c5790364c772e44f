#nullable disable
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using QuavoBex.Sales.Core.ViewModels;

namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.Modals;

/// <summary>
/// Takes the checkout view model but shows only a heading.
/// </summary>
public class PaymentModal : ComponentBase
{
    [Parameter]
    public PrebuildCheckoutPageViewModel _PrebuildCheckoutPageViewModel { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.AddMarkupContent(0, "<h3>PaymentModal</h3>");
    }
}
