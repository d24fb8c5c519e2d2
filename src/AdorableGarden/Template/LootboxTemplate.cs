using Miraren.AdorableGarden.Loot;

namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// Definition of a loot box: an opening makes numLootRolls rolls from lootDef (each entry
    /// weighted by its dropCount), and every timesTillGuarantee-th opening adds guaranteedRoll;
    /// featured boxes name their featured outfits.
    /// </summary>
    public partial class LootboxTemplate : TemplateBase<LootboxTemplate>
    {
        public string name;
        public int numLootRolls;
        public LootChest[] lootDef = new LootChest[0];
        public LootChest guaranteedRoll;
        public int timesTillGuarantee;
        public string[] featuredIds;
        public int minShardPerRoll;
        public SkyAssetPrefab largeIconPrefab;
        public SkyAssetSprite smallIconSprite;
        public SkyAssetPrefab openCeremonyPrefab;

        public static LootboxTemplate GetLootboxTemplateById(string templateId)
        {
            return Find(templateId);
        }

        /// <summary>
        /// Picks one lootDef entry, each as likely as its dropCount; null when lootDef is empty.
        /// </summary>
        public LootChest RollLootDef(RandomUtil.Generator rng)
        {
            double total = 0;
            foreach (LootChest entry in lootDef)
            {
                total += (double)entry.dropCount;
            }
            double roll = rng.NextDouble() * total;
            foreach (LootChest entry in lootDef)
            {
                roll -= (double)entry.dropCount;
                if (roll < 0)
                {
                    return entry;
                }
            }
            return lootDef.Length > 0 ? lootDef[lootDef.Length - 1] : null;
        }
    }

    /// <summary>
    /// A loot box whose guaranteed opening has its own look (guaranteedPrefab).
    /// </summary>
    public class GuaranteedLootboxTemplate : LootboxTemplate
    {
        public SkyAssetPrefab guaranteedPrefab;
    }

    /// <summary>
    /// A loot box of featured outfits (featuredIds), such as an event's.
    /// </summary>
    public class FeaturedOutfitLootboxTemplate : LootboxTemplate
    {
    }
}
