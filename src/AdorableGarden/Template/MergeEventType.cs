namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// A merge event theme; the controllers and offer generators also go by older names.
    /// </summary>
    public enum MergeEventType
    {
        MagicSchool,
        Mermaid,
        Magic = MagicSchool,
        MergeEventType_MagicSchool = MagicSchool,
        MergeEventType_Mermaid = Mermaid,
    }
}
