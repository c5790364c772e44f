namespace Microsoft.CodeAnalysis;

/// <summary>
/// Indicates that the type is internal compiler functionality.
/// </summary>
internal sealed class EmbeddedAttribute : System.Attribute
{
}
