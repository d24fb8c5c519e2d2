using System.Collections.Generic;
using Miraren.AdorableGarden.Loot;

namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// The heart levels and the perk each unlocks; the perks are generated on demand into
    /// runtimePerksCache (index = heart level, level 0 has none).
    /// </summary>
    public class HeartLvlTemplate
    {
        private static readonly HeartLvlTemplate instance = new HeartLvlTemplate();

        public List<LootChest> runtimePerksCache = new List<LootChest>();

        public static HeartLvlTemplate GetHeartLvlTemplate()
        {
            return instance;
        }

        public void InitPerkCache(int tgtHeartLvl) => HeartLvlTemplateExt.InitPerkCache(this, tgtHeartLvl);

        public LootChest GetPerkAtLvl(int heartLvl)
        {
            InitPerkCache(heartLvl);
            return heartLvl >= 0 ? runtimePerksCache[heartLvl] : null;
        }
    }
}
