using Miraren.Numeric;

namespace Miraren.TravellersCafe.Core
{
    public partial class CoreGame
    {
        /// <summary>
        /// The flour one bake takes: the oven's bake-cost perk (0 with no oven built).
        /// </summary>
        public LootData.Chest GetBakeCost()
        {
            return new LootData.Chest(SpecType.FLOUR, CountPerkValue(SpecType.Perk_Bakery_BakeCost));
        }

        /// <summary>
        /// An oven is built and the flour for one bake is there.
        /// </summary>
        public bool IsCanBake()
        {
            long cost = GetBakeCost().dropCount.RoundToLong();
            return cost > 0 && GetResourceCount(SpecType.FLOUR) >= cost;
        }
    }
}
