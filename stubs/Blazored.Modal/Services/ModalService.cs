// Stand-in for the Blazored.Modal package, written from its callers because the package is not served here.
using Microsoft.AspNetCore.Components;

namespace Blazored.Modal.Services;

/// <summary>Keeps the stack of open modals (latest last) and tells the host when it changes.</summary>
internal sealed class ModalService : IModalService
{
    private readonly object _gate = new();
    private readonly List<ModalReference> _openModals = new();

    /// <summary>Raised on the calling thread after a modal opens or closes.</summary>
    internal event Action ModalsChanged;

    public IModalReference Show<TComponent>(string title) where TComponent : IComponent
        => Show(typeof(TComponent), title, new ModalParameters());

    public IModalReference Show<TComponent>(string title, ModalParameters parameters) where TComponent : IComponent
        => Show(typeof(TComponent), title, parameters);

    public IModalReference Show(Type component, string title, ModalParameters parameters)
    {
        ArgumentNullException.ThrowIfNull(component);
        if (!typeof(IComponent).IsAssignableFrom(component))
        {
            throw new ArgumentException($"{component.FullName} must implement {nameof(IComponent)}.", nameof(component));
        }

        var reference = new ModalReference(this, component, parameters);
        lock (_gate)
        {
            _openModals.Add(reference);
        }
        ModalsChanged?.Invoke();
        return reference;
    }

    internal IReadOnlyList<ModalReference> GetOpenModals()
    {
        lock (_gate)
        {
            return _openModals.ToArray();
        }
    }

    internal bool Remove(ModalReference reference)
    {
        bool removed;
        lock (_gate)
        {
            removed = _openModals.Remove(reference);
        }
        if (removed)
        {
            ModalsChanged?.Invoke();
        }
        return removed;
    }
}
