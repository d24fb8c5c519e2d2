using System.Collections.Generic;
using Miraren.AdorableGarden.Loot;
using UnityEngine;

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

        /// <summary>
        /// Hearts that raise heartLvl by one: 50 more for each level (50 at level 0).
        /// </summary>
        public int GetHeartsToNextLvl(int heartLvl)
        {
            return 50 * (Mathf.Max(heartLvl, 0) + 1);
        }
    }
}
