// Stand-in for the Blazored.Modal package, written from its callers because the package is not served here.
using Blazored.Modal.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Blazored.Modal;

/// <summary>
/// Draws every open modal, latest on top, each in a full-screen overlay, and re-renders whenever
/// the modal service reports that one opened or closed.
/// </summary>
internal sealed class ModalStack : ComponentBase, IDisposable
{
    private const int BaseZIndex = 1050;

    private ModalService _service;

    [Inject]
    private IModalService ModalService { get; set; }

    protected override void OnInitialized()
    {
        _service = ModalService as ModalService
            ?? throw new InvalidOperationException(
                $"{nameof(CascadingBlazoredModal)} needs the {nameof(IModalService)} registered by AddBlazoredModal().");
        _service.ModalsChanged += OnModalsChanged;
    }

    // The service may raise this from any thread; InvokeAsync moves the render onto the renderer's.
    private void OnModalsChanged() => _ = InvokeAsync(StateHasChanged);

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        var modals = _service.GetOpenModals();
        for (var depth = 0; depth < modals.Count; depth++)
        {
            var modal = modals[depth];

            builder.OpenElement(0, "div");
            // Keyed so closing one modal keeps the component instances of the others.
            builder.SetKey(modal);
            builder.AddAttribute(1, "class", "blazored-modal-overlay");
            builder.AddAttribute(2, "style",
                "position:fixed;inset:0;background-color:rgba(0,0,0,0.5);" +
                $"z-index:{BaseZIndex + depth};display:flex;align-items:center;justify-content:center;");

            builder.OpenElement(3, "div");
            builder.AddAttribute(4, "class", "blazored-modal");
            builder.AddAttribute(5, "role", "dialog");
            builder.AddAttribute(6, "aria-modal", "true");
            builder.AddAttribute(7, "style",
                "background-color:#fff;max-width:100%;max-height:100%;overflow:auto;box-sizing:border-box;");

            builder.OpenComponent<BlazoredModalInstance>(8);
            builder.AddComponentParameter(9, nameof(BlazoredModalInstance.Reference), modal);
            builder.CloseComponent();

            builder.CloseElement();
            builder.CloseElement();
        }
    }

    public void Dispose()
    {
        if (_service != null)
        {
            _service.ModalsChanged -= OnModalsChanged;
        }
    }
}
