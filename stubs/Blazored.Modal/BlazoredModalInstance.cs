// Stand-in for the Blazored.Modal package, written from its callers because the package is not served here.
using Blazored.Modal.Services;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace Blazored.Modal;

/// <summary>
/// Hosts one open modal: renders its component with its parameters and cascades itself, so the
/// content can close the modal through [CascadingParameter] BlazoredModalInstance.
/// </summary>
public class BlazoredModalInstance : ComponentBase
{
    /// <summary>The modal this instance hosts; set by <see cref="CascadingBlazoredModal"/>.</summary>
    [Parameter]
    public ModalReference Reference { get; set; }

    /// <summary>Closes the modal; its result is cancelled. Does nothing if it is already closed.</summary>
    public Task CancelAsync()
    {
        Reference?.Close(ModalResult.Cancel());
        return Task.CompletedTask;
    }

    /// <summary>Closes the modal; its result is ok. Does nothing if it is already closed.</summary>
    public Task CloseAsync()
    {
        Reference?.Close(ModalResult.Ok());
        return Task.CompletedTask;
    }

    protected override void BuildRenderTree(RenderTreeBuilder builder)
    {
        if (Reference == null)
        {
            return;
        }

        builder.OpenComponent<CascadingValue<BlazoredModalInstance>>(0);
        builder.AddComponentParameter(1, nameof(CascadingValue<BlazoredModalInstance>.Value), this);
        builder.AddComponentParameter(2, nameof(CascadingValue<BlazoredModalInstance>.IsFixed), true);
        builder.AddComponentParameter(3, nameof(CascadingValue<BlazoredModalInstance>.ChildContent), (RenderFragment)BuildContent);
        builder.CloseComponent();
    }

    private void BuildContent(RenderTreeBuilder builder)
    {
        builder.OpenComponent(0, Reference.ComponentType);
        foreach (var parameter in Reference.Parameters)
        {
            builder.AddComponentParameter(1, parameter.Key, parameter.Value);
        }
        builder.CloseComponent();
    }
}
