using System;

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Occurs when we need to copy a C# 8.0 nullable attribute into the metadata produced by legacy compilers.
    /// </summary>
    [CompilerGenerated, Microsoft.CodeAnalysis.Embedded]
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Event | AttributeTargets.Field | AttributeTargets.GenericParameter | AttributeTargets.Parameter | AttributeTargets.Property | AttributeTargets.ReturnValue, AllowMultiple = false, Inherited = false)]
    internal sealed class NullableAttribute : Attribute
    {
        /// <summary>
        /// One entry for the whole type, or one per nested type position when built from allFlags.
        /// </summary>
        public readonly byte[] NullableFlags;

        public NullableAttribute(byte singleFlag)
        {
            NullableFlags = new byte[] { singleFlag };
        }

        public NullableAttribute(byte[] allFlags)
        {
            NullableFlags = allFlags;
        }
    }
}
