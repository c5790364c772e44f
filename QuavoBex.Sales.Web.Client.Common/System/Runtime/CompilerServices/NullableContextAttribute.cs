#if (NETSTANDARD2_1)
using System.Diagnostics.CodeAnalysis;
using Microsoft.CodeAnalysis;

namespace System.Runtime.CompilerServices
{
    [EmbeddedAttribute, AttributeUsage(
        AttributeTargets.Class |
        AttributeTargets.Delegate |
        AttributeTargets.Interface |
        AttributeTargets.Method |
        AttributeTargets.Struct,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed class NullableContextAttribute : Attribute
    {
        public readonly byte Flag;

        public NullableContextAttribute(byte flag)
        {
            Flag = flag;
        }
    }
}
#endif
