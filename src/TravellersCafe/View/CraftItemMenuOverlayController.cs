/*
 * Drives the crafting menu overlay for a craft decor slot: picking the selected item, filling the
 * item scroller and info panel, setting the craft button's label, and revealing the slot views.
 * OnInitialize is the single entry that rebuilds everything, and both model events call it again
 * with animation off, so slot views then appear without the opening delay. The selection lives in
 * overlay.SelectedItemId and flows from the caller's id, then the overlay's remembered id, then
 * the first listed item. Player actions leave as view events sent through gameView, and unlocking
 * a slot first goes through a confirmation popup.
 */
namespace Miraren.TravellersCafe.View {
    using Miraren.TravellersCafe.Model;
    using Miraren.TravellersCafe.Template;
    using Miraren.UI;
    using Miraren.UI.MetaUI;
    using System.Collections;
    using System.Collections.Generic;
    using UnityEngine;

    public static class CraftItemMenuOverlayController {
        public static void OnInitialize(global::Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, CraftItemMenuOverlay overlay, string decorSlotId, string selectedItemId, bool isAnimated) {
            // Selection falls back in order: the caller's id, then the overlay's remembered last
            // selection, then the first item in the list, which also scrolls to index 0.
            var items = overlay.GetCraftItems(game);
            overlay.SelectedItemId = selectedItemId;
            if (string.IsNullOrEmpty(selectedItemId)) {
                string lastItemId = overlay.GetLastSelectedItemId();
                if (!string.IsNullOrEmpty(lastItemId)) {
                    overlay.SelectedItemId = lastItemId;
                }
            }
            int scrollIndex = -1;
            if (string.IsNullOrEmpty(overlay.SelectedItemId) && items != null && items.Count > 0) {
                overlay.SelectedItemId = items[0].templateId;
                scrollIndex = 0;
            }
            // This lookup matches the caller's selectedItemId, so a selection restored from the
            // remembered id leaves scrollIndex at -1 here. InitializeItemInfo still scrolls to
            // that item afterwards through ScrollToAndSelectBarnItem.
            if (scrollIndex < 0 && !string.IsNullOrEmpty(overlay.SelectedItemId) && items != null && items.Count > 0) {
                for (int i = 0; i < items.Count; i++) {
                    if (items[i].templateId == selectedItemId) {
                        scrollIndex = i;
                        break;
                    }
                }
            }
            overlay.scroller.Initialize(game, gameView, isAnimated, items, scrollIndex);
            CraftItemMenuOverlayController.InitializeItemInfo(game, gameView, overlay, overlay.SelectedItemId, isAnimated);
            var decorSlotData = DecorSlotData.GetDecorSlotByTemplateId(decorSlotId);
            overlay.decorSlotNameText.SetText(decorSlotData.name);
            CraftItemMenuOverlayController.InitializeButton(game, gameView, overlay, decorSlotId);
            // Slot views are revealed instantly exactly when the overlay itself is not animated.
            CraftItemMenuOverlayController.InitializeSlotViews(game, gameView, overlay, decorSlotId, !isAnimated);
        }

        public static void OnBarnItemClicked(global::Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, CraftItemMenuOverlay overlay, string craftItemId, bool isAnimated) {
            CraftItemMenuOverlayController.InitializeItemInfo(game, gameView, overlay, craftItemId, isAnimated);
        }

        public static void OnCraftButtonClick(global::Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, CraftItemMenuOverlay overlay) {
            var eventData = global::Miraren.TravellersCafe.EventsData.EventDataPool.instance.GetViewEventSanctuaryMakerQueueItemRequestedData(overlay.DecorSlotId, overlay.SelectedItemId);
            gameView.OnViewEventSanctuaryMakerQueueItemRequested(eventData);
        }

        public static void OnModelEventDecorSlotStateChanged(global::Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, CraftItemMenuOverlay overlay, global::Miraren.TravellersCafe.EventsData.ModelEventDecorSlotStateChangedData eventData) {
            CraftItemMenuOverlayController.OnInitialize(game, gameView, overlay, overlay.DecorSlotId, overlay.SelectedItemId, false);
        }

        public static void OnModelEventBarnItemUpdated(global::Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, CraftItemMenuOverlay overlay, global::Miraren.TravellersCafe.EventsData.ModelEventBarnItemUpdatedData eventData) {
            CraftItemMenuOverlayController.OnInitialize(game, gameView, overlay, overlay.DecorSlotId, overlay.SelectedItemId, false);
        }

        /// <summary>
        /// The List&lt;T&gt; constructor copies the items into a new list, so callers can change
        /// the result without changing the collection ItemData returned.
        /// </summary>
        public static List<BarnItemData> GetChocItems(global::Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, ChocItemMenuOverlay overlay) {
            var items = ItemData.GetChocItems();
            return new(items);
        }

        public static List<BarnItemData> GetCandyItems(global::Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, CandyItemMenuOverlay overlay) {
            var items = ItemData.GetCandyItems();
            return new(items);
        }

        /// <summary>
        /// The label and background switch to the queue variant only if some unlocked slot is
        /// crafting. Slots are walked in order and the walk stops at the first locked slot, at the
        /// end of the model's slot array, or at the first crafting slot.
        /// </summary>
        private static void InitializeButton(global::Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, CraftItemMenuOverlay overlay, string decorSlotId) {
            // The 'as' cast yields null when the decor slot's state is not a craft state, and the
            // method then leaves the button unchanged.
            var decorSlotState = game.GetDecorSlot(overlay.DecorSlotId)?.decorSlotState as DecorSlotStateCraft;
            if (decorSlotState?.craftSlots == null) {
                return;
            }
            bool isAnyCrafting = false;
            for (int i = 0; i < overlay.slotViews.Length; i++) {
                if (i >= decorSlotState.craftSlots.Length || !decorSlotState.craftSlots[i].isSlotUnlocked) {
                    break;
                }
                if (decorSlotState.craftSlots[i].craftState == CraftState.crafting) {
                    isAnyCrafting = true;
                    break;
                }
            }
            overlay.craftButton.buttonText.SetText(isAnyCrafting ? I2.Loc.ScriptLocalization.Word.Queue : I2.Loc.ScriptLocalization.Word.Make);
            overlay.craftButtonBg.SetAndUpdateSprite(isAnyCrafting ? overlay.queueButtonSprite : overlay.craftButtonSprite);
        }

        /// <summary>
        /// Does nothing for a null or empty id, so the previous info stays shown. Otherwise it
        /// selects and scrolls to the item, then shows a locked item grayed at 25% alpha without
        /// its name, count, duration or cost.
        /// </summary>
        private static void InitializeItemInfo(global::Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, CraftItemMenuOverlay overlay, string craftItemId, bool isAnimated) {
            if (!string.IsNullOrEmpty(craftItemId)) {
                SkyDebug.Log($"[{nameof(CraftItemMenuOverlay)}].{nameof(CraftItemMenuOverlayController.OnBarnItemClicked)}: {craftItemId}", overlay);
                overlay.SelectedItemId = craftItemId;
                BarnItemMenuScrollerController.ScrollToAndSelectBarnItem(game, gameView, overlay.scroller, craftItemId);
                overlay.itemInfo.Initialize(game, gameView, craftItemId);
                var isUnlocked = game.IsCraftItemUnlocked(craftItemId);
                var grayScaler = overlay.itemInfo.Find<CraftItemInfoIcon>().anchorIconBig.GetChild<UIGrayscale>();
                if (grayScaler != null) {
                    grayScaler.active = !isUnlocked;
                }
                var canvasGroup = grayScaler != null ? grayScaler.GetComponent<CanvasGroup>() : null;
                if (canvasGroup != null) {
                    canvasGroup.alpha = isUnlocked ? 1f : 0.25f;
                }
                if (isAnimated) {
                    overlay.itemInfoAnim.SetTrigger("Display");
                }
                overlay.itemInfo.Find<BarnItemInfoName>().gameObject.SetActive(isUnlocked);
                overlay.itemInfo.Find<BarnItemInfoCount>().gameObject.SetActive(isUnlocked);
                overlay.itemInfo.Find<CraftItemInfoDuration>().gameObject.SetActive(isUnlocked);
                overlay.itemInfo.Find<CraftItemInfoCostList>().gameObject.SetActive(isUnlocked);
                // Unlock requirements are built only for craft items: a star chest when starsReq
                // is above zero and a decor chest when decorIdReq is set. The pooled list is
                // returned to ListPool once it has been displayed.
                if (ItemData.GetItemById(craftItemId) is CraftItemData craftItemData) {
                    List<global::LootData.Chest> chests = ListPool<global::LootData.Chest>.Get();
                    if (craftItemData.starsReq > 0) {
                        var chest = global::LootData.Chest.ChestStars(craftItemData.starsReq);
                        chests.Add(chest);
                    }
                    if (!string.IsNullOrEmpty(craftItemData.decorIdReq)) {
                        var chest = global::LootData.Chest.ChestDecor(craftItemData.decorIdReq);
                        chests.Add(chest);
                    }
                    ViewUtil.DisplayUnlockRequirements(game, chests, overlay.unlockReqPool);
                    ListPool<global::LootData.Chest>.Release(chests);
                }
                // Only unlocked items are remembered, so reopening the menu never restores a
                // locked item as the fallback selection.
                if (isUnlocked) {
                    overlay.SetLastSelectedItemId(craftItemId);
                }
            }
        }

        private static void InitializeSlotViews(global::Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, CraftItemMenuOverlay overlay, string decorSlotId, bool isInstant) {
            overlay.StartCoroutine(HandleInitializeSlotViews(game, gameView, overlay, decorSlotId, isInstant));
        }

        /// <summary>
        /// Runs as a coroutine on the overlay. It waits 0.55 s when not instant, then reveals slots
        /// one by one, 0.1 s apart. Raycasts are turned off on every view first, so only views
        /// revealed so far can be clicked.
        /// </summary>
        private static IEnumerator HandleInitializeSlotViews(global::Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, CraftItemMenuOverlay overlay, string decorSlotId, bool isInstant) {
            var decorSlot = game.GetDecorSlot(overlay.DecorSlotId);
            var decorSlotState = decorSlot?.decorSlotState as DecorSlotStateCraft;
            if (decorSlotState?.craftSlots == null) {
                yield break;
            }
            if (!isInstant) {
                yield return new WaitForSeconds(0.55f);
            }
            for (int i = 0; i < overlay.slotViews.Length; i++) {
                overlay.slotViews[i].canvasGroup.blocksRaycasts = false;
            }
            // Every unlocked slot is shown, and so is the first locked one, which serves as the
            // add-slot entry. Later locked slots are hidden. With states unlocked, unlocked,
            // locked, locked, views 0 to 2 are shown and view 3 is hidden.
            int firstLockedSlot = -1;
            // Views beyond the model's slot count are not touched here and keep blocksRaycasts
            // false.
            for (int i = 0; i < overlay.slotViews.Length && i < decorSlotState.craftSlots.Length; i++) {
                bool canInit = true;
                if (!decorSlotState.craftSlots[i].isSlotUnlocked) {
                    if (firstLockedSlot < 0) {
                        firstLockedSlot = i;
                    } else {
                        canInit = false;
                    }
                }
                if (canInit) {
                    overlay.slotViews[i].gameObject.SetActive(true);
                    overlay.slotViews[i].Initialize(game, gameView, decorSlotId, i);
                    overlay.slotViews[i].canvasGroup.blocksRaycasts = true;
                    yield return new WaitForSeconds(0.1f);
                } else {
                    overlay.slotViews[i].gameObject.SetActive(false);
                }
            }
        }

        public static void AskPlayerToConfirmUnlockCraftSlot(CoreGameView gameView, string decorSlotId, int slotIndex) {
            // The gem cost is read from settings by slot index, so the costs array needs an entry
            // for every slot that can be unlocked.
            var chest = global::LootData.Chest.ChestGems(CoreGameSettings.GetSettings().sanctuaryCraftSlotUnlockCosts[slotIndex]);
            global::MonoBehaviourSingleton<PopupMessageManager>.instance.PopupMessage(
                I2.Loc.ScriptLocalization.Sanctuary.CraftSlotUnlock,
                I2.Loc.ScriptLocalization.Sanctuary.CraftSlotUnlockQues,
                null,
                null,
                true,
                I2.Loc.ScriptLocalization.Word.Cancel,
                chest,
                () => {
                    var unlockSlotEventData = global::Miraren.TravellersCafe.EventsData.EventDataPool.instance.GetViewEventSanctuaryMakerUnlockSlotRequestedData(decorSlotId, slotIndex);
                    gameView.OnViewEventSanctuaryMakerUnlockSlotRequested(unlockSlotEventData);
                }
            );
        }
    }
}
