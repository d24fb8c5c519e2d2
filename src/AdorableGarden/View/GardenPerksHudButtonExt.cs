/*
 * Drives the HUD button and the list cells for manually bought garden perks, as static helpers
 * that each take the game, its view and the widget. The button shows only when manual upgrades are
 * configured and the game offers perks, and at first it stays hidden until a perk has been bought
 * or upgraded or the manual perk guide is done. A click opens the perks overlay, while gem updates
 * and perk level-ups recompute the alert badge, which lights when the gem count covers at least
 * one listed perk's cost. Each perk cell shows an icon picked by perk type and cached in static
 * fields, plus name, description, buy button and the same gem test.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using Miraren.Util.Config;
using Miraren.View;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class GardenPerksHudButtonExt
    {
        /// <summary>
        /// With manual mode on and a non-empty perk list, zero lifetime purchases, zero lifetime
        /// upgrades and no completed manual perk guide together hide the button. Any non-zero count
        /// or a completed guide shows it. The alert is refreshed in manual mode even when the
        /// button ends up hidden.
        /// </summary>
        public static void OnInitialize(GardenGame game, GardenGameView gameView, GardenPerksHudButton hudButton)
        {
            if (ConfigUtilExt.IsUpgradeManual())
            {
                var perkList = game.GetManualPerkList();
                if (perkList == null || perkList.Count == 0)
                {
                    hudButton.gameObject.SetActive(false);
                }
                else
                {
                    var totalGardenPerkUpgradeCount = game.playerStatsManager.GetPlayerStat(PlayerStat.LifetimeGardenPerkPurchaseCount, 0);
                    var totalGardenUpgradeCount = game.playerStatsManager.GetPlayerStat(PlayerStat.LifetimeGardenPerkUpgradeCount, 0);
                    var hasCompletedTutorial = game.guideManager.completedGuideIds.Contains("GardenManualPerk");
                    if (totalGardenPerkUpgradeCount == 0 && totalGardenUpgradeCount == 0 && !hasCompletedTutorial)
                    {
                        hudButton.gameObject.SetActive(false);
                    }
                    else
                    {
                        hudButton.gameObject.SetActive(true);
                    }
                }

                UpdateAlert(game, gameView, hudButton);
            }
            else
            {
                hudButton.gameObject.SetActive(false);
            }
        }
        
        public static void OnButtonClick(GardenGame game, GardenGameView gameView, GardenPerksHudButton hudButton)
        {
            // A new overlay view is created from this prefab on every click, and it is initialized
            // with the game and view before it is opened.
            var assetPrefab = new SkyAssetPrefab(AssetLoadType.ResourcesLoad, "gardengame/ui/perks/prefabs", "UIGardenPerksView");
            var subView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            var view = subView.Create<UIGardenPerksView>(assetPrefab);
            
            view.Initialize(game, gameView);
            subView.Open(view);
        }
        
        public static void OnModelEventResourceUpdated(GardenGame game, GardenGameView gameView, GardenPerksHudButton hudButton, ModelEventResourceUpdatedData eventData)
        {
            // Only gem changes can alter the alert, because the alert compares gems against perk
            // costs, so other resources are ignored.
            if (eventData.specType == SpecType.Gem && ConfigUtilExt.IsUpgradeManual())
            {
                UpdateAlert(game, gameView, hudButton);
            }
        }
        
        /// <summary>
        /// Unlike OnInitialize, a level-up shows the button whenever perks remain, without the
        /// purchase and guide checks, and hides it once the list is empty.
        /// </summary>
        public static void OnModelEventFloorPerkLvlUp(GardenGame game, GardenGameView gameView, GardenPerksHudButton hudButton, ModelEventFloorPerkLvlUpData eventData)
        {
            if (ConfigUtilExt.IsUpgradeManual())
            {
                var perkList = game.GetManualPerkList();
                if (perkList == null || perkList.Count == 0)
                {
                    hudButton.gameObject.SetActive(false);
                }
                else
                {
                    hudButton.gameObject.SetActive(true);
                }
                
                UpdateAlert(game, gameView, hudButton);
            }
        }

        /// <summary>
        /// Example: with 40 gems and perks costing 50 and 30, the second perk passes 40 &gt;= 30,
        /// so the loop stops and the badge is added. With costs 50 and 60 no perk passes and the
        /// badge is removed.
        /// </summary>
        public static void UpdateAlert(GardenGame game, GardenGameView gameView, GardenPerksHudButton hudButton)
        {
            var perkList = game.GetManualPerkList();
            if (perkList == null || perkList.Count == 0)
            {
                hudButton.anchorAlert.RemoveChild();
            }
            else
            {
                var hasPerkUpgradePoints = false;
                foreach (var perkInfo in perkList)
                {
                    var gemCount = game.GetResourceCount(SpecType.Gem);
                    if (gemCount >= perkInfo.cost)
                    {
                        hasPerkUpgradePoints = true;
                        break;
                    }
                }
                hudButton.anchorAlert.AddOrRemoveChild(hasPerkUpgradePoints);
            }
        }
    }
    
    public static class UIGardenPerkCellExt
    {
        /// <summary>
        /// Icon descriptors built lazily by GetPerkIcon, one per supported perk type, null until
        /// that type is first shown and then shared by all cells.
        /// </summary>
        static SkyAssetPrefab Prefab_Crop_HarvestSpd;
        static SkyAssetPrefab Prefab_Crop_Value;
        static SkyAssetPrefab Prefab_Gardener;
        static SkyAssetPrefab Prefab_MvSpd;
        static SkyAssetPrefab Prefab_MaxCoins;
        
        /// <summary>
        /// An unsupported perk type yields no icon, so the icon anchor is cleared instead. The crop
        /// info child is only set up when an icon was attached, and it receives the perk's floor
        /// id.
        /// </summary>
        public static void Initialize(GardenGame game, GardenGameView gameView, UIGardenPerkCell cell, AutoUpgradeOption perk)
        {
            var iconPrefab = GetPerkIcon(perk);
            if (iconPrefab != null)
            {
                cell.anchorIcon.SetPrefab(iconPrefab);
                
                var cropInfo = cell.anchorIcon.AddOrGetChild<CropInfo>();
                // The null-conditional skips setup when no CropInfo component is obtained from the
                // anchor.
                cropInfo?.Initialize(game, gameView, perk.floorId);
            }
            else
            {
                cell.anchorIcon.RemoveChild();
            }

            cell.nameText.SetText(perk.name);
            cell.descText.SetText(perk.des);
            
            cell.buyButton.Initialize(game, gameView, LootChest.ChestGold(perk.cost));
            
            UpdateAlert(game, gameView, cell);
        }
        
        /// <summary>
        /// The cost is read from cell.Perk rather than from a parameter, so the cell's perk has to
        /// be set before this runs. The buy button is refreshed here too, so its state follows the
        /// same gem count.
        /// </summary>
        public static void UpdateAlert(GardenGame game, GardenGameView gameView, UIGardenPerkCell cell)
        {
            var hasAlert = game.GetResourceCount(SpecType.Gem) >= cell.Perk.cost;
            cell.anchorAlert.AddOrRemoveChild(hasAlert);
            cell.buyButton.Refresh(game, gameView);
        }
        
        /// <summary>
        /// Each case returns the cached descriptor, or creates and stores it on first use through
        /// ??. Unknown types log an error and return null, which Initialize handles by removing the
        /// icon.
        /// </summary>
        static SkyAssetPrefab GetPerkIcon(AutoUpgradeOption perk)
        {
            switch (perk.perkType)
            {
                case SpecType.GardenPerk_Crop_HarvestSpd: return Prefab_Crop_HarvestSpd ?? (Prefab_Crop_HarvestSpd = new SkyAssetPrefab(AssetLoadType.ResourcesLoad, "gardengame/ui/perks/prefabs", "Icon_GardenPerk_Crop_HarvestSpd"));
                case SpecType.GardenPerk_Crop_Value: return Prefab_Crop_Value ?? (Prefab_Crop_Value = new SkyAssetPrefab(AssetLoadType.ResourcesLoad, "gardengame/ui/perks/prefabs", "Icon_GardenPerk_Crop_Value"));
                case SpecType.GardenPerk_Gardener: return Prefab_Gardener ?? (Prefab_Gardener = new SkyAssetPrefab(AssetLoadType.ResourcesLoad, "gardengame/ui/perks/prefabs", "Icon_GardenPerk_Gardener"));
                case SpecType.GardenPerk_MvSpd: return Prefab_MvSpd ?? (Prefab_MvSpd = new SkyAssetPrefab(AssetLoadType.ResourcesLoad, "gardengame/ui/perks/prefabs", "Icon_GardenPerk_MvSpd"));
                case SpecType.GardenPerk_MaxCoins: return Prefab_MaxCoins ?? (Prefab_MaxCoins = new SkyAssetPrefab(AssetLoadType.ResourcesLoad, "gardengame/ui/perks/prefabs", "Icon_GardenPerk_MaxCoins"));
                default: 
                    SkyDebug.LogError($"[UIGardenPerkCellExt].GetPerkIcon Perk type not supported: {perk.perkType}");
                    return null;
            }
        }
    }
}
