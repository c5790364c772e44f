// Stand-in for the Blazored.Modal package, written from its callers because the package is not served here.
namespace Blazored.Modal.Services;

/// <summary>The outcome of a closed modal: whether it was cancelled, and any data it returned.</summary>
public class ModalResult
{
    private ModalResult(bool cancelled, object data)
    {
        Cancelled = cancelled;
        Data = data;
    }

    public bool Cancelled { get; }

    public bool Confirmed => !Cancelled;

    public object Data { get; }

    public static ModalResult Ok(object data = null) => new(false, data);

    public static ModalResult Cancel() => new(true, null);
}
