namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// The avatar slot a gear piece or outfit is worn in.
    /// </summary>
    public enum GearSlot
    {
        BODY,
        TRANSPORT,
    }
}
