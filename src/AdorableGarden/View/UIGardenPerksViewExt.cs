/*
 * Runs the manual perks window: it wires the scroller's buy requests to a gold check and a
 * purchase event. It records which floors had perks levelled up while it was open. The list is
 * rebuilt after each level-up, and the window closes itself once no perks remain. On close the
 * camera is moved so that a levelled-up floor is in view, and the record is cleared.
 */
using DG.Tweening;
using echo17.EnhancedUI.EnhancedGrid;
using echo17.EnhancedUI.Helpers;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using Miraren.View;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class UIGardenPerksViewExt
    {
        public static void Initialize(GardenGame game, GardenGameView gameView, UIGardenPerksView perksView)
        {
            perksView.scroller.Initialize(game, gameView, true, false);

            // Assigning null first leaves exactly one handler, even when Initialize runs more than
            // once.
            perksView.scroller.onPerkBuyRequested = null;
            perksView.scroller.onPerkBuyRequested += (int perkIndex) => OnPerkBuyRequested(game, gameView, perksView, perkIndex);   
        }

        public static void OnClose(GardenGame game, GardenGameView gameView, UIGardenPerksView perksView)
        {
            // When the garden perks view closes, if perks have been leveled up for floor(s),
            //  move the camera to show those floor(s).

            if (perksView.PerkLvledUpFloorIds == null)
            {
                return;
            }

            // Get the camera control
            GardenCameraControl gardenCameraControl = gameView.GetSubView<CameraSubView>().cameraCtrl as GardenCameraControl;
            
            // Get the garden view
            GardenView gardenView = gameView.GetSubView<GardenSubView>().GardenView;

            // Find a floor to be made visible (none if one of the floors is already visible)
            FloorView firstFloorView = null;
            // If any levelled-up floor is already fully visible the camera stays put; otherwise
            // the floor kept is the last one in the list, e.g. floors A, B, C all off screen makes
            // the camera show C.
            foreach(string floorId in perksView.PerkLvledUpFloorIds)
            {
                FloorView floorView = gardenView.GetFloorView(floorId);
                Bounds worldLocalBounds = floorView.GetBounds();
                if (gardenCameraControl.IsFullyVisible(worldLocalBounds))
                {
                    firstFloorView = null;
                    break;
                }
                else
                {
                    firstFloorView = floorView;
                }
            }
            if (firstFloorView != null)
            {
                gardenCameraControl.MakeVisible(firstFloorView.GetBounds());
            }

            // Clearing makes the next opening of the window start with no recorded floors.
            perksView.PerkLvledUpFloorIds.Clear();
        }

        public static void OnModelEventFloorPerkLvlUp(GardenGame game, GardenGameView gameView, UIGardenPerksView perksView, ModelEventFloorPerkLvlUpData eventData)
        {
            if (perksView.PerkLvledUpFloorIds == null)
            {
                perksView.PerkLvledUpFloorIds = new List<string>();
            }

            // Each floor is recorded once however many of its perks level up.
            if (perksView.PerkLvledUpFloorIds.Contains(eventData.floorId) == false)
            {
                perksView.PerkLvledUpFloorIds.Add(eventData.floorId);
            }

            List<AutoUpgradeOption> perks = game.GetManualPerkList();
            // With nothing left to buy, the window closes instead of showing an empty list.
            if (perks == null || perks.Count == 0)
            {
                perksView.RequestClose();
                return;
            }
            perksView.scroller.Initialize(game, gameView, false, true);
        }

        public static void OnModelEventResourceUpdated(GardenGame game, GardenGameView gameView, UIGardenPerksView perksView, ModelEventResourceUpdatedData eventData)
        {
            if (eventData.specType == SpecType.SoftCurrency)
            {
                // Gold changes only affect affordability, so only alerts are refreshed, not the
                // whole list.
                perksView.scroller.RefreshAlerts();
            }
        }

        private static void OnPerkBuyRequested(GardenGame game, GardenGameView gameView, UIGardenPerksView perksView, int perkIndex)
        {
            List<AutoUpgradeOption> perks = game.GetManualPerkList();
            // The index comes from when the cell was built, so it is checked against the current
            // list before use.
            if (perkIndex < 0 || perkIndex >= perks.Count)
            {
                SkyDebug.LogError(string.Format("UIGardenPerksView].OnPerkBuyRequested Invalid perk index: {0}", perkIndex));
                return;
            }

            AutoUpgradeOption perk = perks[perkIndex];
            // The perk's cost is wrapped as a gold chest so the shared store check can compare it
            // with the player's resources.
            LootChest cost = LootChest.ChestGold(perk.cost);
            if (ViewStoreUtil.CheckIsHaveEnoughAndOpenStoreIfNeeded(game, gameView, cost))
            {
                // The purchase itself is left to whoever handles the event; this view only asks
                // for it.
                if (gameView.ViewEventManualPerkPurchaseRequested != null)
                {
                    gameView.ViewEventManualPerkPurchaseRequested(EventDataPool.instance.GetViewEventManualPerkPurchaseRequestedData(perk));
                }
            }
        }
    }
}
