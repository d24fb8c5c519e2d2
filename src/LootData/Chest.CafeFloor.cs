/*
 * Shortcut constructors for cafe chests. Each one pairs one item id with its spec type and a
 * count. The bread one always holds a single bread and stores its bonus as dropLvl.
 */
using Miraren.TravellersCafe;

namespace LootData
{
    public partial class Chest
    {
        public static Chest ChestCraftItem(string craftItemId, long count) => new Chest(SpecType.CRAFT_ITEM, count, craftItemId);

        public static Chest ChestGrowItem(string growItemId, long count) => new Chest(SpecType.GROW_ITEM, count, growItemId);

        public static Chest ChestFairyShard(string fairyId, long count) => new Chest(SpecType.Fairy_Shard, count, fairyId);

        /// <summary>
        /// One bread of this kind with this bonus (its level).
        /// </summary>
        public static Chest ChestBread(string breadId, int bonus) => new Chest(SpecType.BREAD, 1, breadId) { dropLvl = bonus };
    }
}
