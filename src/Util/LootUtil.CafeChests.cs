/*
 * Helpers that turn items and loot tables into chest lists. The item helpers read rewards, a group
 * id and a property from item collections. RollMulti rolls a loot table many times and merges
 * results of the same spec type into one chest whose drop counts add up. Once maxGroups distinct
 * types exist, it rolls only among those types through RollFromLootSpecs. GetFirstChestOfType
 * looks up a chest by type.
 */
using RandomUtil;
using Miraren.Loot;
using Miraren.Numeric;
using Miraren.TravellersCafe;
using Miraren.TravellersCafe.Model;
using Miraren.Util;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Miraren.Util
{
    public static partial class LootUtil
    {
        /// <summary>
        /// Skips items whose reward is null and keeps the rest in item order.
        /// </summary>
        public static List<LootData.Chest> GetChestsFromItems(IEnumerable<Item> items)
        {
            List<LootData.Chest> chests = new List<LootData.Chest>();
            foreach (Item item in items)
            {
                if (item.reward != null)
                {
                    chests.Add(item.reward);
                }
            }
            return chests;
        }

        /// <summary>
        /// Uses only the first item's groupId and removes everything from its last '-' onward. A
        /// groupId with no '-' is returned whole.
        /// </summary>
        public static string GetGroupId(IEnumerable<Item> items)
        {
            string groupId = null;
            foreach (Item item in items)
            {
                groupId = item.groupId;
                break;
            }

            if (groupId != null && groupId.Contains('-'))
            {
                // Example: "cake-02-3" becomes "cake-02".
                int lastIndex = groupId.LastIndexOf('-');
                groupId = groupId.Substring(0, lastIndex);
            }

            return groupId;
        }

        /// <summary>
        /// Returns the first item's property, or the zero value of ItemProperty when the sequence
        /// is empty.
        /// </summary>
        public static Item.ItemProperty GetItemProperty(IEnumerable<Item> items)
        {
            foreach (Item item in items)
            {
                return item.prop;
            }
            return 0;
        }

        public static List<LootData.Chest> RollMulti(Generator random, LootTable lootTable, int numRolls, int maxGroups = -1)
        {
            // Both dictionaries are keyed by spec type: chests holds the merged results, and specs
            // holds the highest-chance spec seen for each type.
            Dictionary<SpecType, LootData.Chest> chests = new Dictionary<SpecType, LootData.Chest>();
            Dictionary<SpecType, LootSpec> specs = new Dictionary<SpecType, LootSpec>();
            List<LootSpec> cappedSpecs = null;
            for (int i = 0; i < numRolls; i++)
            {
                LootSpec spec;
                // A negative maxGroups means no cap. Example: with maxGroups of 2, once two types
                // have appeared, every later roll picks only between those two.
                if (maxGroups < 0 || chests.Count < maxGroups)
                {
                    spec = lootTable.RollSpec(random);
                }
                else
                {
                    if (cappedSpecs == null)
                    {
                        // Built once, on the first capped roll. Later capped rolls only return
                        // specs from this list, so no new types appear after this point.
                        cappedSpecs = specs.Values.ToList();
                    }

                    // Capped rolls are weighted by each type's best chance seen, not by the
                    // table's own distribution.
                    spec = RollFromLootSpecs(random, cappedSpecs);
                    if (spec == null)
                    {
                        // No type is allowed (maxGroups of zero) or none seen has a chance, so
                        // this roll drops nothing.
                        continue;
                    }
                }
                SpecType type = spec.chest.specType;
                if (!chests.ContainsKey(type))
                {
                    // A new Chest is built from the first spec of each type, and later drops of
                    // that type are added to its dropCount.
                    chests.Add(type, new LootData.Chest(spec.chest));
                    specs.Add(type, spec);
                }
                else
                {
                    chests[type].dropCount += spec.chest.dropCount;
                    // Keeping the higher-chance spec per type sets the weights that capped rolls
                    // use.
                    if (specs[type].chance < spec.chance)
                    {
                        specs[type] = spec;
                    }
                }
            }
            // Returns one chest per distinct type rolled.
            return chests.Values.ToList();
        }

        /// <summary>
        /// Weighted pick: draws up to the total chance and subtracts each positive chance in list
        /// order. Example: chances 1 and 3 with a draw of 2 leave 1 after the first spec and -2
        /// after the second, so the second is picked.
        /// </summary>
        static LootSpec RollFromLootSpecs(Generator random, List<LootSpec> specs)
        {
            SkyNum totalChance = SkyNum.Zero;
            for (int i = 0; i < specs.Count; i++)
            {
                totalChance += specs[i].chance;
            }
            SkyNum rng = random.Range(SkyNum.Zero, totalChance);
            for (int i = 0; i < specs.Count; i++)
            {
                if (specs[i].chance <= SkyNum.Zero)
                {
                    continue;
                }
                rng -= specs[i].chance;
                if (rng <= SkyNum.Zero)
                {
                    return specs[i];
                }
            }
            // Returns null when every chance is zero or when rounding leaves a remainder. The
            // caller then skips the roll.
            return null;
        }
        /// <summary>
        /// A null collection or null elements are skipped, and null is returned when nothing
        /// matches.
        /// </summary>
        public static LootData.Chest GetFirstChestOfType(IEnumerable<LootData.Chest> chests, SpecType specType)
        {
            if (chests == null)
            {
                return null;
            }
            foreach (LootData.Chest chest in chests)
            {
                if (chest != null && chest.specType == specType)
                {
                    return chest;
                }
            }
            return null;
        }
    }
}
