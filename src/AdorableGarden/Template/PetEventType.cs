namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// A pet event theme.
    /// </summary>
    public enum PetEventType
    {
        Generic,
        GENERIC = Generic,
    }
}
