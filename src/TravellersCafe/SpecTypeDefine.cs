namespace Miraren.TravellersCafe
{
    /// <summary>
    /// The kinds the live events' data names by their catalogue names, as the game's SpecType.
    /// </summary>
    public static class SpecTypeDefine
    {
        public const SpecType CURRENCY_GEMS_RARITY_1 = SpecType.GEMS;
        /// <summary>
        /// A cost paid by watching an ad video.
        /// </summary>
        public const SpecType AD_VIDEO_ASSET = SpecType.AD_PURCHASE;
        /// <summary>
        /// The super fork: one use digs a whole spot.
        /// </summary>
        public const SpecType ISSUER_RADTABLE_SUPERFORK_850_RARITY_1 = SpecType.CONSUMABLE_SUPER_FORK;
        /// <summary>
        /// The hammer that breaks the harvest spice map's tiles.
        /// </summary>
        public const SpecType CONSUMABLE_EARTH_HAMMER_RARITY_1 = SpecType.CONSUMABLE_EARTH_HAMMER;
        /// <summary>
        /// A perk giving extra digs in the harvest spice event.
        /// </summary>
        public const SpecType ZZZ_ECONOMY_HARVEST_SPICE_EXTRA_DIG_4004_RARITY_1 = SpecType.PERK_HARVEST_SPICE_EXTRA_DIG;
    }
}
