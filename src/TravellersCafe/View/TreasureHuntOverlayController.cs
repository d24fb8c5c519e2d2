/*
 * Runs the treasure hunt overlay: building the map, handling single and automatic digs, and
 * playing out their results. A dig changes the model through the sub-controller first. The
 * PlayDigTreasureHuntMap coroutine then blocks input, updates the spot visuals and plays the loot,
 * bonus reward, counter and reveal sequences. It unblocks input at the end. When the dug count
 * reaches the per-map limit, the map is revealed and a claim-all dialog opens. The same check runs
 * when the overlay opens, so a finished map is still handled after a reopen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Miraren.UI.MetaUI;
using Miraren.UI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Audio;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.EventsData;
using Miraren.Loot;
using DG.Tweening;

namespace Miraren.TravellersCafe.View
{
    public static class TreasureHuntOverlayController
    {
        public static void Initialize(GameLogicContext context, TreasureHuntOverlay overlay)
        {
            var hasMap = context.game.treasureHuntManager.treasureHuntMap;
            // With no map yet, the method asks the sub-controller to generate one and returns
            // without building any views.
            if (hasMap == null)
            {
                var subController = context.ai.GetSubController<TreasureHuntSubController>();
                subController.GenerateTreasureHuntMap();
                return;
            }
            TreasureHuntMapViewController.Initialize(context, overlay, overlay.mapView, hasMap);
            InitializeAutoDigPanel(context, overlay);
        }

        public static void OnOpened(GameLogicContext context, TreasureHuntOverlay overlay)
        {
            var map = context.game.treasureHuntManager.treasureHuntMap;
            CheckIfRevealMap(context, map);
        }

        public static void Unload(TreasureHuntOverlay overlay)
        {
            TreasureHuntMapViewController.Unload(overlay.mapView);
        }

        public static void OnModelEventResourceUpdated(GameLogicContext context, TreasureHuntOverlay overlay, ModelEventResourceUpdatedData eventData)
        {
            if (eventData.specType == SpecType.TreasureHunt)
            {
                // The panel is refreshed without its intro animation, so the animation does not
                // replay on every resource change.
                InitializeAutoDigPanel(context, overlay, false);
                // Resource views are synced only when the treasure hunt resource goes down, such
                // as after paying for a dig.
                if (eventData.newValue < eventData.oldValue)
                    ViewUtil.SyncAllResourceViewsBySpecType(context.game, context.view, SpecType.TreasureHunt);
            }
        }

        public static void OnAutoDigButtonClick(GameLogicContext context, TreasureHuntOverlay overlay)
        {
            var digResults = TreasureHuntMapController.AutoDig(context);
            // The model is updated by AutoDig before the coroutine starts; the coroutine only
            // presents the results it returns.
            overlay.StartCoroutine(PlayDigTreasureHuntMap(context, overlay, digResults));
        }

        public static void SetIsInteractable(TreasureHuntOverlay overlay, bool isInteractable)
        {
            // An active blocker stops map input, so the flag is inverted.
            overlay.inputBlocker.SetActive(!isInteractable);
        }

        public static void RefreshMap(TreasureHuntOverlay overlay, TreasureHuntMap map)
        {
            // Unload must come first, because Initialize would otherwise leave the old spot and
            // decoration objects in the scene.
            Unload(overlay);
            Initialize(overlay.context, overlay);
            AudioTrigger.PlaySound("SFX_PanelOpen");
        }

        public static void CheckIfRevealMap(GameLogicContext context, TreasureHuntMap map)
        {
            var digCount = map.GetDugCount();
            var maxDigCountPerMap = TreasureHuntSettings.GetSettings().maxDigCountPerMap;
            // Reaching the limit reveals the map through the sub-controller, then opens the
            // claim-all dialog for the same map.
            if (digCount >= maxDigCountPerMap)
            {
                context.ai.GetSubController<TreasureHuntSubController>().RevealTreasureHuntMap();
                var claimAllDialog = MonoBehaviourSingleton<UIOverlayController>.instance.CreateOverlay<TreasureHuntClaimAllDialog>(claimAllDialogPrefab);
                TreasureHuntClaimAllDialogController.Initialize(context, claimAllDialog, map);
                claimAllDialog.Open();
            }
        }

        public static void OnDigTreasureHuntMap(GameLogicContext context, TreasureHuntOverlay overlay, TreasureHuntDigSpotView digSpotView)
        {
            var cost = overlay.context.game.GetTreasureHuntDigCost();
            // When the player cannot afford the dig, no dig happens and the store opens for the
            // missing cost.
            if (overlay.context.game.IsHaveEnough(cost))
            {
                var digResult = overlay.context.ai.GetSubController<TreasureHuntSubController>().DigTreasureHuntMap(digSpotView.digSpot.instanceId);
                overlay.StartCoroutine(PlayDigTreasureHuntMap(context, overlay, new TreasureHuntDigResult[] { digResult }));
            }
            else
            {
                // Not enough, go to store.
                StoreOverlay.OpenStoreByChestWhenNotEnough(context.game, context.view, cost);
            }
        }

        private static void InitializeAutoDigPanel(GameLogicContext context, TreasureHuntOverlay overlay, bool isPlayAnim = true)
        {
            // The panel shows only when at least one automatic dig is possible. Cost slot 0 is the
            // rounded per-dig cost times the dig count, and slot 1 is the current resource count;
            // for example, a cost of 10 with 3 digs shows 30.
            var autoDigCount = TreasureHuntMapController.CalcAutoDigCount(context);
            if (autoDigCount > 0)
            {
                overlay.autoDigPanel.SetActive(true);
                if (isPlayAnim) overlay.autoDigPanelAnim.Play();
                var digCost = context.game.GetTreasureHuntDigCost();
                overlay.uiAutoDigCost.SetMultiValue(0, digCost.dropCount.RoundToInt() * autoDigCount);
                overlay.uiAutoDigCost.SetMultiValue(1, context.game.GetResourceCount(SpecType.TreasureHunt));
            }
            else
            {
                overlay.autoDigPanel.SetActive(false);
            }
        }

        private static IEnumerator PlayDigTreasureHuntMap(GameLogicContext context, TreasureHuntOverlay overlay, TreasureHuntDigResult[] digResults)
        {
            // Input stays blocked until the last line of this coroutine, so the player cannot
            // start another dig while it plays out.
            SetIsInteractable(overlay, false);
            overlay.autoDigPanel.SetActive(false);
            var vfxPrefab = new SkyAssetPrefab(AssetLoadType.Resources, new string[] { "camp/treasurehunt/prefabs", "VFX_TreasureHuntDig" });
            List<LootData.Chest> bonusRewards = null;
            TreasureHuntBonusRewardsView bonusRewardsView = null;
            foreach (var digResult in digResults)
            {
                var digSpotView = TreasureHuntMapViewController.GetDigSpotView(overlay.mapView, digResult.digSpotInstanceId);
                TreasureHuntDigSpotViewController.UpdateDugState(digSpotView, digSpotView.digSpot);
                vfxPrefab.Instantiate().transform.SetParent(digSpotView.transform, false);
                AudioTrigger.PlaySound("SFX_TreasureHuntDig");
                if (digResult.bonusRewards != null)
                {
                    // The first non-null bonus list is reused and later lists are appended to it,
                    // so that list from the first result grows in place.
                    if (bonusRewards == null)
                        bonusRewards = digResult.bonusRewards;
                    else
                        bonusRewards.AddRange(digResult.bonusRewards);
                }
            }
            // This pause lets the dig effects play before the loot display starts.
            yield return new WaitForSeconds(0.5f);
            var lootGainView = overlay.context.view.GetSubView<LootGainSubView>();
            // A single dig flies its reward up from the spot's on-screen position, while several
            // digs show all chests together in the loot overlay.
            if (digResults.Length == 1)
            {
                var digResult = digResults[0];
                var digSpotView = TreasureHuntMapViewController.GetDigSpotView(overlay.mapView, digResult.digSpotInstanceId);
                var cameraPos = digSpotView.transform.GetWorldPosFromTargetCameraSpace(digSpotView.transform.position, Camera.main);
                lootGainView.PlayLootGain(overlay.context.game, overlay.context.view, digResult.reward, null, default(LootGainSubView.LootGainOverlayOptions), true, new LootGainSubView.FlyupOptions((Vector2)cameraPos, null, null, false, false, null, true));
            }
            else
            {
                var chestList = new List<LootData.Chest>();
                foreach (var digResult in digResults) chestList.Add(digResult.reward);
                lootGainView.PlayLootGain(overlay.context.game, overlay.context.view, chestList, null, new LootGainSubView.LootGainOverlayOptions(null, true, null), false, default(LootGainSubView.FlyupOptions));
            }
            // Play bonus rewards.
            var chestOpeningView = MonoBehaviourSingleton<UIOverlayController>.instance.GetOpenedOverlay<UIChestOpeningView>();
            // Bonus rewards are shown only when a chest opening overlay is already open; otherwise
            // they are merged and then dropped from the display.
            if (bonusRewards != null && bonusRewards.Count > 0)
            {
                bonusRewards = bonusRewards.Consolidate();
                if (chestOpeningView != null)
                {
                    chestOpeningView.SetIsInteractable(false);
                    chestOpeningView.SetBonusChests(0, bonusRewards);
                    bonusRewardsView = bonusRewardPrefab.Instantiate<TreasureHuntBonusRewardsView>();
                    TreasureHuntBonusRewardsViewController.Initialize(overlay.context, chestOpeningView, bonusRewardsView, bonusRewards);
                    // The coroutine polls every frame until the current chest page can advance, so
                    // the bonus animation does not cut into it.
                    while (!chestOpeningView.CurPage.IsCanGoToNextAnimation())
                    {
                        yield return null;
                    }
                    yield return TreasureHuntBonusRewardsViewController.StartAndWaitForAnimation(chestOpeningView, bonusRewardsView);
                    // The card gain step takes a single dig result, so it runs only for single
                    // digs.
                    if (digResults.Length == 1) yield return TreasureHuntBonusRewardsViewController.PlayBonusRewardCardGain(overlay.context.game, overlay.context.view, chestOpeningView.CurPage, bonusRewardsView, digResults[0]);
                    chestOpeningView.SetIsInteractable(true);
                }
            }
            // Waiting here keeps the bonus view and the counter updates behind the loot display.
            if (chestOpeningView != null) yield return chestOpeningView.WaitForLootGainDone();
            if (bonusRewardsView != null) GameObject.Destroy(bonusRewardsView.gameObject);
            // Update map status.
            var map = overlay.context.game.treasureHuntManager.treasureHuntMap;
            yield return TreasureHuntMapViewController.UpdateDigStatuses(overlay.mapView, map);
            var digCount = map.GetDugCount();
            var maxDigCountPerMap = TreasureHuntSettings.GetSettings().maxDigCountPerMap;
            // When the limit is reached, the remaining unclaimed spots are revealed with the dig
            // effect and their updated dug visuals. After a 1 s pause, CheckIfRevealMap below
            // reveals the map again and opens the claim-all dialog.
            if (digCount >= maxDigCountPerMap)
            {
                // Reveal others.
                overlay.context.ai.GetSubController<TreasureHuntSubController>().RevealTreasureHuntMap();
                // Dig the hints.
                AudioTrigger.PlaySound("SFX_TreasureHuntDig");
                foreach (var digSpot in map.digSpots)
                {
                    if (!digSpot.isClaimed)
                    {
                        var digSpotView = TreasureHuntMapViewController.GetDigSpotView(overlay.mapView, digSpot.instanceId);
                        if (digSpotView != null)
                        {
                            vfxPrefab.Instantiate().transform.SetParent(digSpotView.transform, false);
                            TreasureHuntDigSpotViewController.UpdateDugState(digSpotView, digSpot);
                        }
                    }
                }
                yield return new WaitForSeconds(1f);
            }
            CheckIfRevealMap(overlay.context, map);
            // The panel is rebuilt with its animation, because the coroutine hid it at the start.
            InitializeAutoDigPanel(context, overlay);
            SetIsInteractable(overlay, true);
        }

        /// <summary>
        /// Both prefab handles are loaded from Resources and shared by every overlay instance.
        /// </summary>
        private static SkyAssetPrefab claimAllDialogPrefab = new SkyAssetPrefab(AssetLoadType.Resources, new string[] { "camp/treasurehunt/prefabs", "TreasureHuntClaimAllDialog" });
        private static SkyAssetPrefab bonusRewardPrefab = new SkyAssetPrefab(AssetLoadType.Resources, new string[] { "camp/treasurehunt/prefabs", "TreasureHuntBonusRewards" });
    }
}
