namespace Microsoft.CodeAnalysis
{
    /// <summary>
    /// This attribute is intended to mark members that are only for internal use by generated code
    /// within the same assembly.
    /// </summary>
    internal sealed class EmbeddedAttribute : System.Attribute
    {
    }
}
