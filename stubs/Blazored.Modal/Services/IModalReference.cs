// Stand-in for the Blazored.Modal package, written from its callers because the package is not served here.
namespace Blazored.Modal.Services;

/// <summary>A modal that has been shown.</summary>
public interface IModalReference
{
    /// <summary>Completes when the modal closes.</summary>
    Task<ModalResult> Result { get; }
}
