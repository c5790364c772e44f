// Stand-in for the Blazored.Modal package, written from its callers because the package is not served here.
namespace Blazored.Modal;

/// <summary>
/// Values handed to the modal's component, each set on the component's [Parameter] property of
/// the same name.
/// </summary>
public class ModalParameters
{
    private readonly Dictionary<string, object> _parameters = new();

    /// <summary>Adds (or replaces) a parameter and returns this instance, so calls can be chained.</summary>
    public ModalParameters Add(string parameterName, object value)
    {
        ArgumentException.ThrowIfNullOrEmpty(parameterName);
        _parameters[parameterName] = value;
        return this;
    }

    internal IReadOnlyDictionary<string, object> ToDictionary() => new Dictionary<string, object>(_parameters);
}
