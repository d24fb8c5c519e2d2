/*
 * Holds the lootbox template ids and reads the player's box-key resources to pick, count or batch
 * keys for opening. The key-picking methods walk SpecTypeExt.GetLootBoxTypes() from its last entry
 * toward its first, so the entries at the end of that array are chosen first, and GetMaxKeysToOpen
 * caps a batch at MAX_OPEN_KEYS.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Analytics;
using Miraren.Numeric;
using System.Collections.Generic;

namespace Miraren.Util
{
    public static class LootboxUtil
    {
        /// <summary>
        /// Template id strings for each lootbox; OUTFITBOX_SMALL_ID and LOOTBOX_OUTFIT_SMALL_ID
        /// hold the same string, as do OUTFITBOX_LARGE_ID and LOOTBOX_OUTFIT_BIG_ID, so either name
        /// refers to the same template.
        /// </summary>
        public const string LOOTBOX_SMALL_ID = "SmallGearLootboxTemplate";
        public const string LOOTBOX_MID_ID = "MediumGearLootboxTemplate";
        public const string LOOTBOX_LARGE_ID = "BigGearLootboxTemplate";
        public const string OUTFITBOX_SMALL_ID = "SmallOutfitLootboxTemplate";
        public const string OUTFITBOX_LARGE_ID = "BigOutfitLootboxTemplate";
        public const string OUTFITBOX_LEGENDARY_ID = "LegendaryOutfitLootboxTemplate";
        public const string LOOTBOX_OUTFIT_SMALL_ID = "SmallOutfitLootboxTemplate";
        public const string LOOTBOX_OUTFIT_BIG_ID = "BigOutfitLootboxTemplate";
        public const string LOOTBOX_FEATURED_MERMAID_ID = "MermaidLootboxTemplate";
        public const string LOOTBOX_FEATURED_PUBLIC_SERVICE_ID = "PublicServiceLootboxTemplate";
        public const string LOOTBOX_FEATURED_ALICE_ID = "AliceLootboxTemplate";
        public const string LOOTBOX_FEATURED_WEDDING_ID = "WeddingLootboxTemplate";
        public const string LOOTBOX_FEATURED_MAGICGIRL_ID = "MagicGirlLootboxTemplate";
        public const string LOOTBOX_FEATURED_MASQUERADE_ID = "MasqueradeLootboxTemplate";
        public const string LOOTBOX_FEATURED_FAIRY_ID = "FairyLootboxTemplate";
        public const string LOOTBOX_FEATURED_FANTASY_ID = "FantasyLootboxTemplate";
        public const string LOOTBOX_FEATURED_KPOP_ID = "KpopLootboxTemplate";
        public const string LOOTBOX_FEATURED_PUNK_ID = "PunkLootboxTemplate";
        public const string LOOTBOX_FEATURED_SCHOOL_ID = "SchoolLootboxTemplate";
        public const string LOOTBOX_FEATURED_BEAUTYBEAST_ID = "BeautyBeastLootboxTemplate";
        public const string LOOTBOX_FEATURED_JAPANOLD_ID = "JapanOldLootboxTemplate";
        public const string LOOTBOX_FEATURED_SHERLOCK_ID = "SherlockLootboxTemplate";
        public const string LOOTBOX_FEATURED_THIRTIES_ID = "ThirtiesLootboxTemplate";
        public const string LOOTBOX_FEATURED_MAGICSCHOOL_ID = "MagicSchoolLootboxTemplate";
        public const string LOOTBOX_FEATURED_ANGEL_ID = "AngelLootboxTemplate";
        public const string LOOTBOX_FEATURED_TRAIN_ID = "TrainLootboxTemplate";
        public const string LOOTBOX_FEATURED_CIRCUS_ID = "CircusLootboxTemplate";
        public const string LOOTBOX_FEATURED_DEMON_ID = "DemonLootboxTemplate";
        public const string LOOTBOX_FEATURED_DRAGONFOX_ID = "DragonFoxLootboxTemplate";
        public const string LOOTBOX_FEATURED_EGYPT_ID = "EgyptLootboxTemplate";
        public const string LOOTBOX_FEATURED_GOTH_ID = "GothLootboxTemplate";
        public const string LOOTBOX_FEATURED_NYMPH_ID = "NymphLootboxTemplate";
        public const string LOOTBOX_FEATURED_PASTELGOTH_ID = "PastelGothLootboxTemplate";
        public const string LOOTBOX_FEATURED_PIRATE_ID = "PirateLootboxTemplate";
        public const string LOOTBOX_FEATURED_PROMENADE_ID = "PromenadeLootboxTemplate";
        /// <summary>
        /// Upper bound on the total number of keys GetMaxKeysToOpen returns in one batch.
        /// </summary>
        public const int MAX_OPEN_KEYS = 250;

        /// <summary>
        /// Get the first non-empty key available to be opened
        /// </summary>
        /// <param name="game"></param>
        /// <returns></returns>
        public static LootChest GetFirstAvailableKey(BaseGame game)
        {
            var lootBoxTypes = SpecTypeExt.GetLootBoxTypes();

            // Scans from the end of the type array, so the last type with a positive count is the
            // one returned.
            for (int i = lootBoxTypes.Length - 1; i >= 0; i--)
            {
                var keyId = lootBoxTypes[i];
                var keyCount = game.GetResourceCount(keyId);
                if (keyCount > IdleNum.zero)
                {
                    // The returned chest always carries a count of one, however many keys of that
                    // type are held.
                    return LootChest.ChestLootBoxKey(keyId, 1);
                }
            }

            // Reached only when every lootbox type has a count of zero or less.
            return null;
        }

        /// <summary>
        /// Get the total number of available keys
        /// </summary>
        /// <param name="game"></param>
        /// <returns></returns>
        public static IdleNum GetTotalAvailableKeys(BaseGame game)
        {
            IdleNum total = IdleNum.zero;
            var allLootboxes = SpecTypeExt.GetLootBoxTypes();
            // Sums every lootbox type with no cap, so this total can exceed MAX_OPEN_KEYS.
            foreach (var boxId in allLootboxes)
            {
                var count = game.GetResourceCount(boxId);
                total += count;
            }

            return total;
        }

        /// <summary>
        /// Get a list of how many of each key to be opened
        /// which will decide the cost
        /// </summary>
        /// <param name="game"></param>
        /// <returns></returns>
        public static List<LootChest> GetMaxKeysToOpen(BaseGame game)
        {
            // Stays empty, not null, when no key is held.
            var lootchests = new List<LootChest>();
            IdleNum count = IdleNum.zero;
            bool done = false;

            var lootBoxTypes = SpecTypeExt.GetLootBoxTypes();
            // The done flag ends the loop once the cap is reached, leaving earlier entries of the
            // array out of the batch.
            for (int i = lootBoxTypes.Length - 1; i >= 0 && !done; i--)
            {
                var keyId = lootBoxTypes[i];
                var keyCount = game.GetResourceCount(keyId);
                if (keyCount > IdleNum.zero)
                {
                    // When adding this type would pass the cap, only the remainder is taken; e.g.
                    // with 200 already counted and 100 held, keyCount becomes 250 - 200 = 50 and
                    // the loop stops, giving a total of exactly 250.
                    if ((double)(count + keyCount) > MAX_OPEN_KEYS)
                    {
                        keyCount = (double)MAX_OPEN_KEYS - count;
                        done = true;
                    }

                    count = count + keyCount;
                    // The count is converted through double to int, so any fractional part is
                    // dropped.
                    lootchests.Add(LootChest.ChestLootBoxKey(keyId, (int)(double)keyCount));
                }
            }

            return lootchests;
        }
    }
}
