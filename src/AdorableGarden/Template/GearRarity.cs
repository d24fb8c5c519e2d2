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
        MYTHIC,
        FEATURED,
        NONE,
        dull,
        copper,
        silver,
        gold,
        jade,
        Common = COMMON,
        Normal = COMMON,
        Rare = RARE,
        Epic = EPIC,
        Legendary = LEGENDARY,
        Mythic = MYTHIC,
        Featured = FEATURED,
        None = NONE,
    }
}
