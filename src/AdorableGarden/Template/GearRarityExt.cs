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
    }
}
