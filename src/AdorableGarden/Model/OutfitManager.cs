using System.Collections.Generic;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The player's outfits by template id: shards held and level (-1 while not unlocked).
    /// </summary>
    public class OutfitManager
    {
        public Dictionary<string, Outfit> outfits = new Dictionary<string, Outfit>();

        public Outfit Get(string outfitTemplateId)
        {
            return outfitTemplateId != null && outfits.TryGetValue(outfitTemplateId, out Outfit outfit) ? outfit : null;
        }

        /// <summary>
        /// The outfit of this template, added (not unlocked, no shards) if the player has none yet.
        /// </summary>
        public Outfit GetOrAdd(string outfitTemplateId)
        {
            Outfit outfit = Get(outfitTemplateId);
            if (outfit == null)
            {
                outfit = new Outfit { templateId = outfitTemplateId };
                outfits[outfitTemplateId] = outfit;
            }
            return outfit;
        }

        public int GetShardCount(string outfitTemplateId)
        {
            return Get(outfitTemplateId)?.shards ?? 0;
        }

        public int GetLvl(string outfitTemplateId)
        {
            return Get(outfitTemplateId)?.lvl ?? -1;
        }

        public bool IsOutfitUnlocked(string outfitTemplateId)
        {
            return GetLvl(outfitTemplateId) >= 0;
        }

        /// <summary>
        /// Whether the shards held pay for the next level (from -1 that unlocks the outfit).
        /// </summary>
        public bool IsCanLevelUp(string outfitTemplateId)
        {
            OutfitTemplate outfitTemplate = OutfitTemplate.GetById(outfitTemplateId);
            int lvl = GetLvl(outfitTemplateId);
            return outfitTemplate != null && !outfitTemplate.IsAtMaxLvl(lvl) && GetShardCount(outfitTemplateId) >= outfitTemplate.GetShardsToNextLvl(lvl);
        }
    }
}
