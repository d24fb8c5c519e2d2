namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// Rarity of a gear piece or outfit; it sets shard costs and effect tables.
    /// </summary>
    public enum GearRarity
    {
        COMMON,
        RARE,
        EPIC,
        LEGENDARY,
        DEPRECATED,
    }
}
