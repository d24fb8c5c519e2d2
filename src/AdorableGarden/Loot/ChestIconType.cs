namespace Miraren.AdorableGarden.Loot
{
    /// <summary>
    /// Which variant of a loot icon to show.
    /// </summary>
    public enum ChestIconType
    {
        Normal,
        Highlight,
        OnFlat,
        Reward,
        Spread,
        XSmall,
        Small,
        Large,
        Icon,
        Chest,
        Sack,
        PticleEffect,
        XSmall_Resource,
        DEFAULT = Normal,
        ChestIconType_XSmall = XSmall,
        ChestIconType_Small = Small,
    }
}
