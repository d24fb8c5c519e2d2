using Miraren.AdorableGarden.Loot;

namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// A generator on the merge board: each tap spends a charge (and energy when isCostEnergy) and
    /// spawns the filler item or, by chance, another one; out of charges it cools down for cdSec,
    /// or is used up when isConsumed.
    /// </summary>
    public class MBGenItemTemplate : MBItemTemplate
    {
        public int charges;
        public int cdSec;
        public int spawnItemsInSet;
        public bool isCostEnergy;
        public bool isConsumed;
        public string spawnFillerItemId;
        public MBGenChanceDef[] otherItemChances;
    }

    /// <summary>
    /// Another item a generator can spawn: the item and its drop counts, each (count x, weight y).
    /// </summary>
    public class MBGenChanceDef
    {
        public string itemTemplateId;
        public Vec2Int[] dropChances;

        /// <summary>
        /// The mean drop count, weighing each count x by its y.
        /// </summary>
        public float GetExpectedValue()
        {
            int weights = 0;
            float sum = 0f;
            foreach (Vec2Int chance in dropChances)
            {
                weights += chance.y;
                sum += chance.x * chance.y;
            }
            return weights > 0 ? sum / weights : 0f;
        }
    }

    /// <summary>
    /// An item that opens into the next of its series for gems; each use of the series costs the
    /// next entry of evolveGemCosts (the last one repeats).
    /// </summary>
    public class MBEvolveItemTemplate : MBItemTemplate
    {
        public int[] evolveGemCosts = new int[0];

        public int GetEvolveGemCost(int useTimes)
        {
            return evolveGemCosts.Length == 0 ? 0 : evolveGemCosts[System.Math.Min(useTimes, evolveGemCosts.Length - 1)];
        }
    }

    /// <summary>
    /// An item that is used up for its loot.
    /// </summary>
    public class MBLootItemTemplate : MBItemTemplate
    {
        public LootChest drop;
    }
}
