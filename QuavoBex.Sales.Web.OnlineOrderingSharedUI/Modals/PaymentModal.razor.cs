/*
 * Shows a payment notice whose link points at the view model's ApprovalUrl, then navigates to that
 * same address through the navigation service once the first render is done.
 */
#nullable disable
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using QuavoBex.Sales.Core.ServiceInterfaces;
using QuavoBex.Sales.Core.ViewModels;

namespace QuavoBex.Sales.Web.OnlineOrderingSharedUI.Modals;

/// <summary>
/// Hosts the prebuilt checkout page the way a website can: once shown, it sends the browser to the
/// page, which returns to the site when the customer leaves it.
/// </summary>
public class PaymentModal : ComponentBase
{
    /// <summary>
    /// Must be set before the first render, because both the link and the navigation read
    /// ApprovalUrl from it.
    /// </summary>
    [Parameter]
    public PrebuildCheckoutPageViewModel _PrebuildCheckoutPageViewModel { get; set; }

    [Inject]
    private INavService NavService { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenElement(0, "div");
        builder.AddAttribute(1, "id", "modal-payment");
        builder.AddAttribute(2, "class", "modal");
        builder.AddMarkupContent(3, "<div class=\"modal-header\"><h3 class=\"modal-heading\">Payment</h3></div>");
        builder.OpenElement(4, "div");
        builder.AddAttribute(5, "class", "modal-content p-3");
        builder.AddMarkupContent(6, "<p class=\"paragraph\">Taking you to the payment page…</p>");
        builder.OpenElement(7, "a");
        builder.AddAttribute(8, "href", _PrebuildCheckoutPageViewModel.ApprovalUrl);
        builder.AddAttribute(9, "class", "btn-primary w-button");
        builder.AddContent(10, "Continue to payment");
        builder.CloseElement();
        builder.CloseElement();
        builder.CloseElement();
    }

    /// <summary>
    /// Only the first render navigates; later re-renders return a finished task, so they never
    /// start another navigation. A relative or malformed ApprovalUrl makes the Uri constructor
    /// throw before navigation begins.
    /// </summary>
    protected override Task OnAfterRenderAsync(bool firstRender)
    {
        return firstRender ? NavService.NavigateToUri(new Uri(_PrebuildCheckoutPageViewModel.ApprovalUrl)) : Task.CompletedTask;
    }
}
