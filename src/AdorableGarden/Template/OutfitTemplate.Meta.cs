using System.Collections.Generic;
using System.Linq;

namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// The outfit's name, the main chapter from which loot boxes drop it (below 0: only events
    /// give it), and the lookups of the loot box rolls.
    /// </summary>
    public partial class OutfitTemplate
    {
        public string name;
        public int unlockMainChap;

        /// <summary>
        /// Shards needed to craft the outfit, from not owned to its first level.
        /// </summary>
        public int GetShardsToNextLvl() => GetShardsToNextLvl(-1);

        /// <summary>
        /// Every outfit of the slot and rarity.
        /// </summary>
        public static List<OutfitTemplate> GetOutfitTemplatesBySlotRarity(GearSlot slot, GearRarity rarity)
        {
            return All.Where(template => template.slot == slot && template.rarity == rarity).ToList();
        }
    }
}
