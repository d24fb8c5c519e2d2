/*
 * Keeps one craft slot view in step with the model's craft slot at the same index. The view shows
 * one of five layouts: locked, empty, queued, crafting or crafted. It also caches the slot's
 * state, item id and end time on the view, so the 10 FPS tick can refresh the crafting timer
 * without looking up the model again. Clicks are routed by the slot's current model state to an
 * unlock prompt, a speed-up request or a claim request, each sent as a view event through
 * gameView.
 */
namespace Miraren.TravellersCafe.View {
    using Miraren.TravellersCafe.Model;
    using Miraren.TravellersCafe.Template;
    using Miraren.UI;
    using Miraren.Util;
    using System;
    using UnityEngine;

    public static class CraftItemSlotViewController {
        /// <summary>
        /// Returns without changes when the slot cannot be resolved. The Display animation plays on
        /// first initialization or when the cached CraftState differs from the model's state. For a
        /// locked slot the cached CraftState is left as it was.
        /// </summary>
        public static void OnInitialize(global::Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, CraftItemSlotView slotView, string decorSlotId, int slotIndex, bool isInitializedBefore) {
            var craftSlot = GetCraftSlotBySlotIndex(game, gameView, slotView, decorSlotId, slotIndex);
            if (craftSlot == null) {
                return;
            }
            var isAnim = !isInitializedBefore;
            if (!craftSlot.isSlotUnlocked) {
                CraftItemSlotViewController.InitializeSlotLocked(game, gameView, slotView, craftSlot);
            } else {
                if (slotView.CraftState != craftSlot.craftState) {
                    isAnim = true;
                    slotView.CraftState = craftSlot.craftState;
                }
                switch (craftSlot.craftState) {
                    case CraftState.none:
                    CraftItemSlotViewController.InitializeSlotEmpty(game, gameView, slotView, craftSlot);
                    break;
                    case CraftState.queued:
                    CraftItemSlotViewController.InitializeSlotQueued(game, gameView, slotView, craftSlot);
                    break;
                    case CraftState.crafting:
                    CraftItemSlotViewController.InitializeSlotCrafting(game, gameView, slotView, craftSlot);
                    break;
                    case CraftState.crafted:
                    CraftItemSlotViewController.InitializeSlotCrafted(game, gameView, slotView, craftSlot);
                    break;
                }
            }
            if (isAnim) {
                slotView.anim.SetTrigger("Display");
            }
        }

        /// <summary>
        /// The tick uses the values cached by InitializeSlotCrafting, so it only works after
        /// OnInitialize has put the view into the crafting state.
        /// </summary>
        public static void OnUpdate10FPS(global::Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, CraftItemSlotView slotView) {
            if (slotView.CraftState == CraftState.crafting) {
                CraftItemSlotViewController.UpdateSlotCraftingState(game, gameView, slotView, slotView.CraftItemId, slotView.CraftEndAt);
            }
        }

        public static void OnItemButtonClicked(global::Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, CraftItemSlotView slotView) {
            var craftSlot = GetCraftSlotBySlotIndex(game, gameView, slotView, slotView.DecorSlotId, slotView.SlotIndex);
            if (craftSlot == null) {
                return;
            }
            if (!craftSlot.isSlotUnlocked) {
                CraftItemSlotViewController.OnAddSlotButtonClicked(game, gameView, slotView);
                return;
            }
            // The cached state is refreshed from the model before dispatching. Empty and queued
            // slots ignore the click.
            slotView.CraftState = craftSlot.craftState;
            switch (craftSlot.craftState) {
                case CraftState.none:
                case CraftState.queued:
                break;
                case CraftState.crafting:
                CraftItemSlotViewController.OnSpeedUpButtonClicked(game, gameView, slotView);
                break;
                case CraftState.crafted:
                CraftItemSlotViewController.OnCollectButtonClicked(game, gameView, slotView);
                break;
            }
        }

        public static void OnSpeedUpButtonClicked(global::Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, CraftItemSlotView slotView) {
            // The item's position is converted from the slot canvas camera to the main camera's
            // world space, so the request carries a point in main-camera space. A canvas without a
            // world camera sends its transform position unchanged.
            var origin = (Vector2)slotView.itemInfo.transform.position;
            var slotCanvas = slotView.GetCanvas(false);
            if (slotCanvas?.worldCamera != null) {
                origin = (Vector2)UnityEngine.Camera.main.ScreenToWorldPoint(slotCanvas.worldCamera.WorldToScreenPoint(origin));
            }
            var eventData = global::Miraren.TravellersCafe.EventsData.EventDataPool.instance.GetViewEventSanctuaryMakerSpeedUpRequestedData(slotView.DecorSlotId, slotView.SlotIndex, origin);
            gameView.OnViewEventSanctuaryMakerSpeedUpRequested(eventData);
        }

        /// <summary>
        /// The claim is blocked with the barn-full dialog when the barn item count has reached the
        /// rounded CraftItem perk value. For example, with a value of 50, 50 items opens the dialog
        /// and 49 lets the claim go ahead.
        /// </summary>
        public static void OnCollectButtonClicked(global::Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, CraftItemSlotView slotView) {
            var craftItemPerk = game.CountPerkValue(SpecType.CraftItem);
            var craftItemPerkValue = craftItemPerk.RoundToInt();
            var allItemCount = game.GetAllBarnItemCount();
            var canGainItem = true;
            var gameSettings = CoreGameSettings.GetSettings();
            // For either maker decor slot whose item-count stat is zero or below, canGainItem
            // becomes false. The barn check is then skipped, and the claim is still sent with that
            // flag.
            if (slotView.DecorSlotId == gameSettings.sanctuaryMaker1DecorSlotId && game.playerStatsManager.GetStats(PlayStats.SanctuaryMaker1ItemNum) <= 0) {
                canGainItem = false;
            } else if (slotView.DecorSlotId == gameSettings.sanctuaryMaker2DecorSlotId && game.playerStatsManager.GetStats(PlayStats.SanctuaryMaker2ItemNum) <= 0) {
                canGainItem = false;
            }
            if (canGainItem && allItemCount >= craftItemPerkValue) {
                SanctuaryBarnViewUtil.OpenBarnFullWarningDialog(game, gameView);
                return;
            }
            var origin = (Vector2)slotView.itemInfo.transform.position;
            var slotCanvas = slotView.GetCanvas(false);
            if (slotCanvas?.worldCamera != null) {
                origin = (Vector2)UnityEngine.Camera.main.ScreenToWorldPoint(slotCanvas.worldCamera.WorldToScreenPoint(origin));
            }
            var eventData = global::Miraren.TravellersCafe.EventsData.EventDataPool.instance.GetViewEventSanctuaryMakerClaimItemRequestedData(slotView.DecorSlotId, slotView.SlotIndex, origin, canGainItem);
            gameView.OnViewEventSanctuaryMakerClaimItemRequested(eventData);
        }

        public static void OnAddSlotButtonClicked(global::Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, CraftItemSlotView slotView) {
            CraftItemMenuOverlayController.AskPlayerToConfirmUnlockCraftSlot(gameView, slotView.DecorSlotId, slotView.SlotIndex);
        }

        /// <summary>
        /// The locked layout dims the button to half alpha, disables it, and shows the add-slot
        /// panel priced from settings by this view's SlotIndex.
        /// </summary>
        private static void InitializeSlotLocked(global::Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, CraftItemSlotView slotView, CraftSlot craftSlot) {
            slotView.itemButton.buttonState = ButtonState.none;
            slotView.itemButton.GetCanvasGroup(false).alpha = 0.5f;
            slotView.itemInfo.Unload();
            slotView.collectButton.gameObject.SetActive(false);
            slotView.craftingPanel.SetActive(false);
            slotView.addSlotPanel.SetActive(true);
            var unlockCost = CoreGameSettings.GetSettings().sanctuaryCraftSlotUnlockCosts[slotView.SlotIndex];
            slotView.uiAddSlotCost.Initialize(game, gameView, global::LootData.Chest.ChestGems(unlockCost));
        }

        /// <summary>
        /// The five layouts differ in a few settings. IsCanClaim is 1 only when crafted. The button
        /// is clickable (normal) only when empty or queued. The collect button shows only when
        /// crafted, and the crafting panel only while crafting.
        /// </summary>
        private static void InitializeSlotEmpty(global::Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, CraftItemSlotView slotView, CraftSlot craftSlot) {
            slotView.CraftItemId = null;
            slotView.anim.SetFloat("IsCanClaim", 0f);
            slotView.itemButton.buttonState = ButtonState.normal;
            slotView.itemButton.GetCanvasGroup(false).alpha = 1f;
            slotView.itemInfo.Unload();
            slotView.collectButton.gameObject.SetActive(false);
            slotView.craftingPanel.SetActive(false);
            slotView.addSlotPanel.SetActive(false);
        }

        private static void InitializeSlotQueued(global::Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, CraftItemSlotView slotView, CraftSlot craftSlot) {
            slotView.CraftItemId = craftSlot.craftItemId;
            slotView.anim.SetFloat("IsCanClaim", 0f);
            slotView.itemButton.buttonState = ButtonState.normal;
            slotView.itemButton.GetCanvasGroup(false).alpha = 1f;
            slotView.itemInfo.Initialize(game, gameView, craftSlot.craftItemId);
            slotView.collectButton.gameObject.SetActive(false);
            slotView.craftingPanel.SetActive(false);
            slotView.addSlotPanel.SetActive(false);
        }

        /// <summary>
        /// The end time is cached on the view before the first update, so that later OnUpdate10FPS
        /// ticks use the same value.
        /// </summary>
        private static void InitializeSlotCrafting(global::Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, CraftItemSlotView slotView, CraftSlot craftSlot) {
            slotView.CraftItemId = craftSlot.craftItemId;
            slotView.anim.SetFloat("IsCanClaim", 0f);
            slotView.itemButton.buttonState = ButtonState.none;
            slotView.itemButton.GetCanvasGroup(false).alpha = 1f;
            slotView.itemInfo.Initialize(game, gameView, craftSlot.craftItemId);
            slotView.collectButton.gameObject.SetActive(false);
            slotView.craftingPanel.SetActive(true);
            slotView.addSlotPanel.SetActive(false);
            slotView.CraftEndAt = craftSlot.craftEndAt;
            CraftItemSlotViewController.UpdateSlotCraftingState(game, gameView, slotView, craftSlot.craftItemId, craftSlot.craftEndAt);
        }

        private static void InitializeSlotCrafted(global::Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, CraftItemSlotView slotView, CraftSlot craftSlot) {
            slotView.CraftItemId = craftSlot.craftItemId;
            slotView.anim.SetFloat("IsCanClaim", 1f);
            slotView.itemButton.buttonState = ButtonState.none;
            slotView.itemButton.GetCanvasGroup(false).alpha = 1f;
            slotView.itemInfo.Initialize(game, gameView, craftSlot.craftItemId);
            slotView.collectButton.gameObject.SetActive(true);
            slotView.craftingPanel.SetActive(false);
            slotView.addSlotPanel.SetActive(false);
        }

        /// <summary>
        /// Returns null when the decor slot is missing, its state is not a craft state, it has no
        /// slot array, or slotIndex is at or past the array's end.
        /// </summary>
        private static CraftSlot GetCraftSlotBySlotIndex(global::Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, CraftItemSlotView slotView, string decorSlotId, int slotIndex) {
            var decorSlot = game.GetDecorSlot(decorSlotId);
            var decorSlotState = decorSlot?.decorSlotState as DecorSlotStateCraft;
            if (decorSlotState?.craftSlots == null || slotIndex >= decorSlotState.craftSlots.Length) {
                return null;
            }
            return decorSlotState.craftSlots[slotIndex];
        }

        /// <summary>
        /// Remaining whole seconds are rounded up and clamped at zero, and the bar shows elapsed
        /// time out of craftSec. For example, with craftSec 60 and 12.3 s left, remaining is 13 and
        /// the bar shows 47 of 60. The timer gets the unclamped span.
        /// </summary>
        private static void UpdateSlotCraftingState(global::Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, CraftItemSlotView slotView, string craftItemId, long endAtSec) {
            var remainingTimeSpan = DateTimeOffset.FromUnixTimeSeconds(endAtSec) - ServerTimeSubManager.serverTimeNow;
            var remainingTime = Mathf.CeilToInt((float)remainingTimeSpan.TotalSeconds);
            remainingTime = Mathf.Max(0, remainingTime);
            var craftItemData = ItemData.GetItemById(craftItemId) as CraftItemData;
            slotView.craftProgressBar.UpdateMaxValue(0, (float)craftItemData.craftSec);
            slotView.craftProgressBar.UpdateValue(0, (float)(craftItemData.craftSec - remainingTime));
            slotView.craftTimer.SetTimeSpan(remainingTimeSpan);
        }
    }
}
