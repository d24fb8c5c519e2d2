using System.Collections.Generic;
using Miraren.Numeric;
using RandomUtil;

namespace Miraren.Loot
{
    /// <summary>
    /// One entry of a loot table: the chest it gives and its weight among the table's entries.
    /// </summary>
    public class LootSpec
    {
        public LootData.Chest chest;
        public SkyNum chance;

        public LootSpec(LootData.Chest chest, SkyNum chance)
        {
            this.chest = chest;
            this.chance = chance;
        }
    }

    /// <summary>
    /// Loot picked by weight: each roll gives one of the specs, with a likelihood of its chance over the total.
    /// </summary>
    public class LootTable
    {
        public List<LootSpec> specs;

        public LootTable(params LootSpec[] specs)
        {
            this.specs = new List<LootSpec>(specs);
        }

        public LootSpec RollSpec(Generator random)
        {
            SkyNum total = SkyNum.Zero;
            foreach (LootSpec spec in specs)
            {
                total += spec.chance;
            }
            SkyNum rng = random.Range(SkyNum.Zero, total);
            foreach (LootSpec spec in specs)
            {
                if (spec.chance <= SkyNum.Zero)
                {
                    continue;
                }
                rng -= spec.chance;
                if (rng <= SkyNum.Zero)
                {
                    return spec;
                }
            }
            return specs.FindLast(spec => spec.chance > SkyNum.Zero);
        }
    }
}
