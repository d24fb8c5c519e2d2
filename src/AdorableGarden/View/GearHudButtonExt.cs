/*
 * Drives the HUD gear button. The button stays hidden until the gear tutorial step is completed.
 * Clicking it opens a customize overlay, chosen by the outfit config flag. Its alert badge shows
 * whether any outfit can level up. That result is recomputed on init and after shard-count or
 * outfit-level events that may change it.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Util;
using Miraren.UI;
using Miraren.Util.Config;
using Miraren.View;

namespace Miraren.AdorableGarden.View
{
    // Helper methods for GearHudButton
    public static class GearHudButtonExt
    {
        /// <summary>
        /// Creates the overlay from a prefab, initializes it and opens it, then returns it to the
        /// caller. The gear branch casts the base game and view to their garden types before
        /// initializing.
        /// </summary>
        public static UIOverlay OpenCustomizeView(BaseGame game, BaseGameView gameView)
        {
            var overlaySubView = MetaManager.instance.view.GetSubView<OverlaySubView>();
            // With the outfit config on, the outfit customize view is used and the gear customize
            // view is never built.
            if (ConfigUtilExt.IsGear_Outfit())
            {
                // View path, outfit customize view
                SkyAssetPrefab outfitPrefab = new SkyAssetPrefab(
                    AssetLoadType.Resources, "outfit/ui/prefabs", "OutfitCustomizeView");
                
                OutfitCustomizeView outfitCustomizeView = overlaySubView.Create<OutfitCustomizeView>(outfitPrefab);
                outfitCustomizeView.Initialize(game, gameView);
                overlaySubView.Open(outfitCustomizeView);
                
                return outfitCustomizeView;
            }
            // View path, customize view
            SkyAssetPrefab prefab = new SkyAssetPrefab(
                AssetLoadType.Resources, "gardengame/gear/ui/prefabs", "GearCustomizeView");

            GearCustomizeView customizeView = overlaySubView.Create<GearCustomizeView>(prefab);
            customizeView.Initialize(game as GardenGame, gameView as GardenGameView);
            overlaySubView.Open(customizeView);

            return customizeView;
        }
        
        public static void OnInitialize(GardenGame game, GardenGameView gameView, GearHudButton gearButton)
        {
            // Visibility depends only on whether the tutorial step has been completed for this
            // game.
            gearButton.gameObject.SetActive(GuideAIGardenShowGearButtonTutorialSubController.IsCompleted(game));
            UpdateAlert(game, gameView, gearButton);
        }

        public static void OnButtonClick(GardenGame game, GardenGameView gameView, GearHudButton gearButton)
        {
            OpenCustomizeView(game, gameView);
        }
        
        /// <summary>
        /// Adding gear does not affect the alert, so this handler does nothing.
        /// </summary>
        public static void OnModelEventGearAdded(
            GardenGame game,
            GardenGameView gameView,
            GearHudButton gearButton,
            ModelEventGearAddedData eventData)
        {
        }
        
        public static void OnModelEventOutfitShardCountChanged(
            GardenGame game,
            GardenGameView gameView,
            GearHudButton gearButton,
            ModelEventOutfitShardCountChangedData eventData)
        {
            var template = OutfitTemplate.GetById(eventData.templateId);
            int lvl = game.outfitManager.GetLvl(eventData.templateId);
            int shardsToNext = template.GetShardsToNextLvl(lvl);
            
            // The alert is recomputed only when the count crosses the level-up threshold. Example
            // with shardsToNext = 10: a change from 9 to 10 flips the comparison and triggers an
            // update, while a change from 10 to 12 does not.
            if (eventData.oldCount >= shardsToNext != eventData.newCount >= shardsToNext)
            {
                UpdateAlert(game, gameView, gearButton);
            }
        }
        
        public static void OnModelEventOutfitLvl(
            GardenGame game,
            GardenGameView gameView,
            GearHudButton gearButton,
            ModelEventOutfitLvlData eventData)
        {
            var template = OutfitTemplate.GetById(eventData.templateId);
            int lvl = game.outfitManager.GetLvl(eventData.templateId);
            int shardsToNext = template.GetShardsToNextLvl(lvl);

            // After a level-up the threshold is read for the new level. If the shards no longer
            // reach it, this outfit may have stopped qualifying, so the alert is recomputed.
            if (game.outfitManager.GetShardCount(eventData.templateId) < shardsToNext)
            {
                UpdateAlert(game, gameView, gearButton);
            }
        }
        
        ///////////////////////////////////////////////
        // Private
        
        private static void UpdateAlert(GardenGame game, GardenGameView gameView, GearHudButton gearButton)
        {
            // Outside outfit mode the alert anchor is left unchanged.
            if (ConfigUtilExt.IsGear_Outfit())
            {
                bool canLevelUp = false;
                // Rarities are scanned in enum order, skipping null or empty template lists, and
                // the scan stops at the first outfit that can level up.
                foreach (var gearRarity in EnumUtil.GetValues<GearRarity>())
                {
                    if(canLevelUp) break;
                    var list = OutfitTemplate.GetOutfitTemplatesByRarity(gearRarity);
                    if(list == null || list.Count == 0) continue;
                    foreach (var outfitTemplate in list)
                    {
                        if (game.outfitManager.IsCanLevelUp(outfitTemplate.templateId))
                        {
                            canLevelUp = true;
                            break;
                        }
                    }
                }
                
                // The badge child is added when some outfit can level up and removed otherwise.
                gearButton.anchorAlert.AddOrRemoveChild(canLevelUp);
            }
        }
    }
}
