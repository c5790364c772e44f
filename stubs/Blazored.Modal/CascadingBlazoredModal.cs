// Stand-in for the Blazored.Modal package, written from its callers because the package is not served here.
using Blazored.Modal.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Blazored.Modal;

/// <summary>
/// Wraps the app (usually its Router): cascades the scoped <see cref="IModalService"/> to
/// everything inside, and draws the open modals after the child content. The modals sit inside
/// the same cascade, so modal content can open further modals.
/// </summary>
public class CascadingBlazoredModal : ComponentBase
{
    [Inject]
    private IModalService ModalService { get; set; }

    [Parameter]
    public RenderFragment ChildContent { get; set; }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        builder.OpenComponent<CascadingValue<IModalService>>(0);
        builder.AddComponentParameter(1, nameof(CascadingValue<IModalService>.Value), ModalService);
        builder.AddComponentParameter(2, nameof(CascadingValue<IModalService>.IsFixed), true);
        builder.AddComponentParameter(3, nameof(CascadingValue<IModalService>.ChildContent), (RenderFragment)BuildContent);
        builder.CloseComponent();
    }

    private void BuildContent(RenderTreeBuilder builder)
    {
        builder.AddContent(0, ChildContent);
        // The stack re-renders by itself when modals open or close, so the page is not re-rendered.
        builder.OpenComponent<ModalStack>(1);
        builder.CloseComponent();
    }
}
