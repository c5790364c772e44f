// Stand-in for the Blazored.Modal package, written from its callers because the package is not served here.
using Microsoft.AspNetCore.Components;

namespace Blazored.Modal.Services;

/// <summary>
/// Opens modals. Each call adds one modal on top of those already open; they are drawn by
/// <see cref="CascadingBlazoredModal"/>. Safe to call from any thread.
/// </summary>
public interface IModalService
{
    IModalReference Show<TComponent>(string title) where TComponent : IComponent;

    IModalReference Show<TComponent>(string title, ModalParameters parameters) where TComponent : IComponent;

    IModalReference Show(Type component, string title, ModalParameters parameters);
}
