// Stand-in for the Blazored.Modal package, written from its callers because the package is not served here.
namespace Blazored.Modal.Services;

/// <summary>The outcome of a closed modal: whether it was cancelled.</summary>
public class ModalResult
{
    private ModalResult(bool cancelled)
    {
        Cancelled = cancelled;
    }

    public bool Cancelled { get; }

    public static ModalResult Ok() => new(false);

    public static ModalResult Cancel() => new(true);
}
