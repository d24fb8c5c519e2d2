using Miraren.TravellersCafe;

namespace LootData
{
    public partial class Chest
    {
        /// <summary>
        /// Sanctuary items of the item template with this id: made at a maker (craft) or grown in a pot (grow).
        /// </summary>
        public static Chest ChestCraftItem(string itemId, int count) => new Chest(SpecType.CraftItem, count, itemId);

        public static Chest ChestGrowItem(string itemId, int count) => new Chest(SpecType.GrowItem, count, itemId);

        /// <summary>
        /// Shards of the fairy with this unit template id.
        /// </summary>
        public static Chest ChestFairyShard(string fairyId, int count) => new Chest(SpecType.Fairy_Shard, count, fairyId);
    }
}
