/*
 * Holds the current map and one weight per spec type. SetWeight updates an entry in place or
 * appends a new one, so each spec type appears at most once when weights change only through it.
 * GetTotalWeight sums all the weights.
 */
using System.Collections.Generic;
using Miraren.Numeric;

namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// The player's treasure hunt: the current map and the loot-type weights carried from map to map.
    /// </summary>
    public class TreasureHuntManager
    {
        public class Weight
        {
            public SpecType specType;
            public SkyNum weight;
        }

        public TreasureHuntMap treasureHuntMap;
        public List<Weight> weights = new List<Weight>();

        public Weight GetWeight(SpecType specType)
        {
            // Returns the first entry with that spec type, or null when there is none.
            return weights.Find(w => w.specType == specType);
        }

        public void SetWeight(SpecType specType, SkyNum weight)
        {
            Weight entry = GetWeight(specType);
            if (entry == null)
            {
                entry = new Weight { specType = specType };
                weights.Add(entry);
            }
            entry.weight = weight;
        }

        public SkyNum GetTotalWeight()
        {
            // An empty list gives SkyNum.Zero; for example, weights 3 and 5 give 8.
            SkyNum total = SkyNum.Zero;
            foreach (Weight w in weights)
            {
                total += w.weight;
            }
            return total;
        }
    }
}
