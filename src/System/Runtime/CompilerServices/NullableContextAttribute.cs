/*
 * Holds one nullable-annotation flag for a class, struct, interface, delegate or method; the
 * constructor stores the byte unchanged in the read-only Flag field.
 */
using System;

namespace System.Runtime.CompilerServices
{
    [CompilerGenerated, Microsoft.CodeAnalysis.Embedded]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Delegate | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Struct, AllowMultiple = false, Inherited = false)]
    internal sealed class NullableContextAttribute : Attribute
    {
        public readonly byte Flag;

        public NullableContextAttribute(byte flag)
        {
            Flag = flag;
        }
    }
}
