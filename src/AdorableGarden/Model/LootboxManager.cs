/*
 * Counts opened lootboxes per template id and also holds the featured box's progress and a
 * position in a roll sequence. Counts exist only for templates that were opened, so a missing id
 * reads as zero, and the total sums whatever is stored.
 */
using System.Collections.Generic;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// Boxes opened per lootbox template, and the featured box's progress and roll sequence.
    /// </summary>
    public class LootboxManager
    {
        public Dictionary<string, int> numBoxesOpened = new Dictionary<string, int>();
        public int featuredBoxOpened;
        public string lootRollTypes;
        public int lootRollIndex;

        public int GetNumBoxesOpened(string lootboxTemplateId)
        {
            // A null id throws in TryGetValue, because dictionary keys cannot be null.
            return numBoxesOpened.TryGetValue(lootboxTemplateId, out int count) ? count : 0;
        }

        public void IncNumBoxesOpened(string lootboxTemplateId)
        {
            // Goes through GetNumBoxesOpened, so the first open of a template stores 1 without
            // needing an earlier entry.
            numBoxesOpened[lootboxTemplateId] = GetNumBoxesOpened(lootboxTemplateId) + 1;
        }

        public int GetTotalBoxesOpened()
        {
            int total = 0;
            // Sums across templates, so counts of 2 and 3 give a total of 5.
            foreach (int count in numBoxesOpened.Values)
            {
                total += count;
            }
            return total;
        }
    }
}
