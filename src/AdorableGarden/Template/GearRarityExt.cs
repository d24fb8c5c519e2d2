namespace Miraren.AdorableGarden.Template
{
    public static class GearRarityExt
    {
        /// <summary>
        /// How many stars show the rarity: one for common up to four for legendary, five for
        /// mythic; a rarity outside the ladder shows one.
        /// </summary>
        public static int ToStarCount(this GearRarity rarity)
        {
            switch (rarity)
            {
                case GearRarity.COMMON:
                    return 1;
                case GearRarity.RARE:
                    return 2;
                case GearRarity.EPIC:
                    return 3;
                case GearRarity.LEGENDARY:
                case GearRarity.FEATURED:
                    return 4;
                case GearRarity.MYTHIC:
                    return 5;
                default:
                    return 1;
            }
        }

        /// <summary>
        /// The rank of a rarity for the gear rarity score, where a higher rarity scores more:
        /// dull 0, copper 1, silver 2, gold 3, jade 4; the named rarities take their star steps
        /// (common 1 up to legendary and featured 4, deprecated counted as legendary, mythic 5).
        /// None scores 0.
        /// </summary>
        public static double ToRarityScore(this GearRarity rarity)
        {
            switch (rarity)
            {
                case GearRarity.copper:
                case GearRarity.COMMON:
                    return 1.0;
                case GearRarity.silver:
                case GearRarity.RARE:
                    return 2.0;
                case GearRarity.gold:
                case GearRarity.EPIC:
                    return 3.0;
                case GearRarity.jade:
                case GearRarity.LEGENDARY:
                case GearRarity.FEATURED:
                case GearRarity.DEPRECATED:
                    return 4.0;
                case GearRarity.MYTHIC:
                    return 5.0;
                default:
                    return 0.0;
            }
        }
    }
}
