using Miraren.TravellersCafe;

namespace LootData
{
    public partial class Chest
    {
        /// <summary>
        /// Gems as a cost or reward given as a real number (a price scaled by a multiplier ...).
        /// </summary>
        public static Chest ChestGems(double gemAmount) => new Chest(SpecType.GEMS, gemAmount);
    }
}
