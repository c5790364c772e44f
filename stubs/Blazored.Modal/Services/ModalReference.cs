// Stand-in for the Blazored.Modal package, written from its callers because the package is not served here.
namespace Blazored.Modal.Services;

/// <summary>One open (or closed) modal: what it shows and the task that completes when it closes.</summary>
public sealed class ModalReference : IModalReference
{
    private readonly ModalService _owner;
    private readonly TaskCompletionSource<ModalResult> _result =
        new(TaskCreationOptions.RunContinuationsAsynchronously);

    internal ModalReference(ModalService owner, Type componentType, ModalParameters parameters)
    {
        _owner = owner;
        ComponentType = componentType;
        Parameters = parameters?.ToDictionary() ?? new Dictionary<string, object>();
    }

    public Type ComponentType { get; }

    public IReadOnlyDictionary<string, object> Parameters { get; }

    public Task<ModalResult> Result => _result.Task;

    /// <summary>Removes the modal and completes <see cref="Result"/>; a second call does nothing.</summary>
    internal void Close(ModalResult result)
    {
        if (_owner.Remove(this))
        {
            _result.TrySetResult(result);
        }
    }
}
