using System.Collections.Generic;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The player's outfits: shards held and level per outfit template (-1 while not unlocked).
    /// </summary>
    public class OutfitManager
    {
        public Dictionary<string, int> shardCounts = new Dictionary<string, int>();
        public Dictionary<string, int> lvls = new Dictionary<string, int>();

        public int GetShardCount(string outfitTemplateId)
        {
            return shardCounts.TryGetValue(outfitTemplateId, out int count) ? count : 0;
        }

        public int GetLvl(string outfitTemplateId)
        {
            return lvls.TryGetValue(outfitTemplateId, out int lvl) ? lvl : -1;
        }
    }
}
