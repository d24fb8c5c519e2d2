/*
 * Fills the loot box info panel from a template id: name, roll count and large icon, then one
 * chance row per loot chest and the featured items panel. The outfit-gear config check decides
 * whether rows come from the outfit or gear pool and whether featured items show at all. An
 * unknown id returns before anything is set.
 */
using I2.Loc;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Numeric;
using Miraren.UI;
using Miraren.Util;
using Miraren.Util.Config;

namespace Miraren.AdorableGarden.View
{
    public static class LootBoxInfoViewExt
    {
        #region public
        
        public static void Initialize(BaseGame game, BaseGameView gameView, LootBoxInfoView infoView,
            string lootboxTemplateId)
        {
            LootboxTemplate lootboxTemplate = LootboxTemplate.GetLootboxTemplateById(lootboxTemplateId);
            if (lootboxTemplate == null)
            {
                return;
            }
            
            infoView.nameText.SetText(lootboxTemplate.name);
            infoView.itemCountText.SetText((string)new StringParamLoc(ScriptLocalization.LootBox.ItemCount,
                lootboxTemplate.numLootRolls));

            infoView.anchorIcon.SetPrefab(lootboxTemplate.largeIconPrefab);
            infoView.anchorIcon.AddChild();
            
            InitializeChances(game, gameView, infoView, lootboxTemplate);
            
            InitializeFeaturedItems(game, gameView, infoView, lootboxTemplate);
        }
        #endregion
        
        #region private

        private static void InitializeChances(BaseGame game, BaseGameView gameView, LootBoxInfoView infoView,
            LootboxTemplate lootboxTemplate)
        {
            bool showOutfit = ConfigUtilExt.IsGear_Outfit();
            // Only the pool for the current mode is cleared and refilled; the other pool is left
            // untouched.
            UIObjectPool pool = showOutfit ? infoView.outfitViewPool : infoView.gearViewPool;
            pool.ReleaseAll();
            
            LootChest[] chests = lootboxTemplate.lootDef;
            if (chests != null)
            {
                foreach(LootChest chest in chests)
                {
                    GearRarity rarity = GetGearRarity(chest);
                    LootBoxChanceCell chanceCell = pool.Get<LootBoxChanceCell>();
                    if (chanceCell != null)
                    {
                        // The chest's drop count is read as a fraction. For example, 0.125 becomes
                        // 12.5 and shows as "12.5" in the percent text.
                        float percent = 100f * (float)chest.dropCount;
                        chanceCell.percentText?.SetText((string)new StringParamLoc(ScriptLocalization.Common.Percent,
                            percent.ToString("0.0")));

                        if (showOutfit)
                        {
                            chanceCell.outfitRarityInfo?.Initialize(game, gameView, rarity);
                        }
                        else
                        {
                            chanceCell.gearRarityInfo?.Initialize(game, gameView, rarity);
                        }

                        string featuredShard = GearRarity.Featured.ToString();
                        // Chests whose dropType equals the Featured name are labelled as featured;
                        // any other chest shows a question mark.
                        if (chest.dropType == featuredShard)
                        {
                            chanceCell.boxText?.SetText("Featured");
                        }
                        else
                        {
                            chanceCell.boxText?.SetText("?");
                        }
                    }
                }
            }
        }

        private static void InitializeFeaturedItems(BaseGame game, BaseGameView gameView, LootBoxInfoView infoView,
            LootboxTemplate lootboxTemplate)
        {
            // The featured panel shows only in outfit mode and only when the template lists
            // featured ids. The panel itself may be absent, so each toggle checks it first.
            if (ConfigUtilExt.IsGear_Outfit())
            {
                if (lootboxTemplate.featuredIds != null && lootboxTemplate.featuredIds.Length > 0)
                {
                    if (infoView.featuredPanel != null)
                    {
                        infoView.featuredPanel.SetActive(true);
                    }
                    infoView.outfitScroller?.Initialize(game, gameView, lootboxTemplate.featuredIds, true);
                }
                else
                {
                    if (infoView.featuredPanel != null)
                    {
                        infoView.featuredPanel.SetActive(false);
                    }
                }
            }
            else
            {
                if (infoView.featuredPanel != null)
                {
                    infoView.featuredPanel.SetActive(false);
                }
            }
        }
        
        /// <summary>
        /// For outfit chests, a dropType that parses as a rarity is returned and the Featured name
        /// maps to Epic. Every other case falls back to the rarity tied to the chest's spec type.
        /// </summary>
        private static GearRarity GetGearRarity(LootChest chest)
        {
            GearRarity rarity = default;
            if (chest.specType == SpecType.OutfitDef)
            {
                // Outfit rarity
                if (EnumUtil.TryParseEnum(chest.dropType, out rarity))
                {
                    return rarity;
                }
                else
                {
                    string featuredShard = GearRarity.Featured.ToString();
                    if (chest.dropType == featuredShard)
                    {
                        return GearRarity.Epic;
                    }
                }
            }
            else
            {
                // Gear rarity
            }

            return GearUtil.SpecTypeToGearRarity(chest.specType);
        }
        #endregion
    }
}
