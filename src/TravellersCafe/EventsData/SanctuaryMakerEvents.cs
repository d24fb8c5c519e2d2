/*
 * Handles the sanctuary requests a player makes on a crafting decor: queueing a craft item,
 * speeding up or instantly finishing a running craft, unlocking a craft slot with gems, and
 * growing an item in a pot. Each handler casts the incoming event to its own payload type and
 * rejects an empty decor slot id with an error log. It then reads game state through context.game
 * and acts through a sub-controller from context.ai. Where a dialog or ad must finish first, the
 * work goes on in a coroutine started on context.view or in callbacks. Some of these paths send
 * their result back in as a new view event, so the usual checks run again.
 */
namespace Miraren.TravellersCafe.EventsData
{
    using System.Collections;
    using Miraren.Loot;
    using Miraren.TravellersCafe.AI;
    using Miraren.TravellersCafe.Core;
    using Miraren.TravellersCafe.Model;
    using Miraren.TravellersCafe.Template;
    using Miraren.TravellersCafe.View;
    using Miraren.UI;
    using UnityEngine;
    using SkyDebug = global::SkyDebug;

    // ---

    public class ViewEventSanctuaryMakerQueueItemRequestedAIHandler : ViewEventAIHandler
    {
        /// <summary>
        /// Validates the request and checks the item's star and decor unlock requirements. It then
        /// looks for the first unlocked empty craft slot on the decor. With enough materials it
        /// queues at once, otherwise it starts the missing-ingredients flow. With no usable slot it
        /// shows a queue-full message and may offer to unlock a slot.
        /// </summary>
        protected override void ExecuteInternal(GameLogicContext context, EventData myEventData)
        {
            ViewEventSanctuaryMakerQueueItemRequestedData data =
                (ViewEventSanctuaryMakerQueueItemRequestedData)myEventData;

            // An empty decor slot id stops the request before any lookup; only an error is logged
            // and the player sees nothing.
            if (string.IsNullOrEmpty(data.decorSlotId))
            {
                SkyDebug.LogError($"[{nameof(ViewEventSanctuaryMakerQueueItemRequestedAIHandler)}].{nameof(ExecuteInternal)}: Invalid Id");
                return;
            }

            SkyDebug.Log($"[{nameof(ViewEventSanctuaryMakerQueueItemRequestedAIHandler)}] Queued item requested: "
                + $"Decor slot [{data.decorSlotId}], Item: {data.craftItemId}");
            // The item id must resolve to a CraftItemData; an unknown id, or an item of another
            // type, gives null through the as cast and ends the request.
            CraftItemData craftItemData = ItemData.GetItemById(data.craftItemId) as CraftItemData;
            if (craftItemData == null)
            {
                SkyDebug.LogError($"[{nameof(ViewEventSanctuaryMakerQueueItemRequestedAIHandler)}].{nameof(ExecuteInternal)}: "
                    + $"{nameof(CraftItemData)} not found ({data.craftItemId})");
                return;
            }

            // Sanctuary (Maker) item unlock requirement check
            if (craftItemData.starsReq > 0)
            {
                // A star requirement of zero skips this check. For an item with starsReq 3, a star
                // chest of 3 is built and tested against the player's unlock state; if it isn't
                // met, the chest's short requirement text is shown as floating text and nothing is
                // queued.
                LootData.Chest starUnlockChest = LootData.Chest.ChestStars(craftItemData.starsReq);
                if (!context.game.IsUnlockRequirementMet(starUnlockChest))
                {
                    UIUtil.AddFloatingText(starUnlockChest.GetUnlockRequirementShortString());
                    return;
                }
            }
            // The decor requirement works the same way and is only checked after the star check
            // passes, so a player missing both sees only the star message.
            if (!string.IsNullOrEmpty(craftItemData.decorIdReq))
            {
                LootData.Chest decorUnlockChest = LootData.Chest.ChestDecor(craftItemData.decorIdReq);
                if (!context.game.IsUnlockRequirementMet(decorUnlockChest))
                {
                    UIUtil.AddFloatingText(decorUnlockChest.GetUnlockRequirementShortString());
                    return;
                }
            }

            // Find empty crafting slot
            SanctuaryAISubController subController = context.ai.GetSubController<SanctuaryAISubController>();
            // A missing decor slot, or one whose state isn't a crafting state, leaves
            // decorSlotStateCraft null, skips the scan and falls into the queue-full path below.
            DecorSlot decorSlot = context.game.GetDecorSlot(data.decorSlotId);
            DecorSlotStateCraft decorSlotStateCraft = decorSlot?.decorSlotState as DecorSlotStateCraft;
            // Turns true once an empty slot is found, even when the actual queueing is deferred to
            // the refill coroutine.
            bool isRequestHandled = false;
            // Index of the first locked craft slot seen, or -1 when the scan never meets one; used
            // to offer a slot unlock when nothing is free.
            int firstLockedCraftSlot = -1;
            if (decorSlotStateCraft?.craftSlots != null)
            {
                for (int slotIndex = 0; slotIndex < decorSlotStateCraft.craftSlots.Length; slotIndex++)
                {
                    CraftSlot craftSlot = decorSlotStateCraft.craftSlots[slotIndex];
                    // The scan stops at the first locked slot, so only unlocked slots before it
                    // are considered. With slots [busy, busy, locked, locked],
                    // firstLockedCraftSlot becomes 2 and the request is not handled.
                    if (!craftSlot.isSlotUnlocked)
                    {
                        if (firstLockedCraftSlot < 0)
                        {
                            firstLockedCraftSlot = slotIndex;
                            break;
                        }
                        continue;
                    }

                    // A craftState of -1 marks an empty slot; any other value means the slot is in
                    // use and the scan moves on.
                    if (craftSlot.craftState != -1) continue;

                    isRequestHandled = true;
                    // Found empty craft slot!
                    // But check material refill first if needed
                    MissingItemResult missing = subController.GetMissingIngredientsAndRefillCost(craftItemData.cost, data.decorSlotId);
                    // Costs are checked for this decor slot; an empty missingItems array means
                    // everything is on hand, so the item goes straight into slotIndex.
                    if (missing.missingItems.Length == 0)
                    {
                        // Has all materials
                        subController.QueueCraftItem(data.decorSlotId, slotIndex, data.craftItemId);
                    }
                    else
                    {
                        // Missing Materials, ask for refill (Show Missing Materials dialog)
                        context.view.StartCoroutine(RequestRefillAndQueueItem(context, missing, data));
                    }
                    // Only one slot is used per request, even when several are empty.
                    break;
                }
            }

            if (!isRequestHandled)
            {
                // Crafting Queue full?
                UIUtil.AddFloatingText(I2.Loc.ScriptLocalization.Promote.QueueFull);

                // The unlock offer only appears when the scan stopped at a locked slot; when every
                // slot is unlocked and busy, only the queue-full text is shown.
                if (firstLockedCraftSlot >= 0)
                {
                    // Show unlock crafting slot confirm dialog
                    CraftItemMenuOverlayController.AskPlayerToConfirmUnlockCraftSlot(context.view, data.decorSlotId, firstLockedCraftSlot);
                }
            }
        }

        /// <summary>
        /// Shows the missing-ingredients dialog and waits a frame at a time until it closes. If the
        /// original costs are then fully covered, the same request goes back through the view, so
        /// the slot search runs again on the current state instead of reusing the slot found before
        /// the dialog. If the player is still short, the request is dropped.
        /// </summary>
        IEnumerator RequestRefillAndQueueItem(GameLogicContext context,
            MissingItemResult missingItemResult, ViewEventSanctuaryMakerQueueItemRequestedData eventData)
        {
            SanctuaryMissingIngredientsDialog dialog = ViewUtil.OpenMissingIngredientsDialog(
                context.game, context.view, missingItemResult);
            while (dialog.isOpen) yield return null;

            // Check if all materials are filled after refilling
            if (!SanctuaryAISubControllerExtension.IsHaveMissingIngredient(context.game, missingItemResult.originalCosts))
            {
                // Re-request in case that queue is full
                context.view.OnViewEventSanctuaryMakerQueueItemRequested(eventData);
            }
        }
    }

    // ---

    public class ViewEventSanctuaryMakerSpeedUpRequestedAIHandler : ViewEventAIHandler
    {
        /// <summary>
        /// Opens the speed-up dialog for a craft slot that is in progress, with an instant gem
        /// finish and, when allowed, an ad-based speed-up. Each callback reads the slot state
        /// again, because the player may act long after the dialog opened and the craft may have
        /// finished meanwhile.
        /// </summary>
        protected override void ExecuteInternal(GameLogicContext context,
            EventData myEventData)
        {
            ViewEventSanctuaryMakerSpeedUpRequestedData eventData =
                (ViewEventSanctuaryMakerSpeedUpRequestedData)myEventData;

            if (string.IsNullOrEmpty(eventData.decorSlotId))
            {
                SkyDebug.LogError($"[{nameof(ViewEventSanctuaryMakerSpeedUpRequestedAIHandler)}].{nameof(ExecuteInternal)}: Invalid Id");
                return;
            }

            SkyDebug.Log($"[{nameof(ViewEventSanctuaryMakerSpeedUpRequestedAIHandler)}] Speed up: "
                + $"Decor slot [{eventData.decorSlotId}], Slot index [{eventData.craftSlotIndex}]");

            // Require a view event payload
            string decorSlotId = eventData.decorSlotId;
            int craftSlotIndex = eventData.craftSlotIndex;
            // A missing decor, a non-crafting decor or an out-of-range index gives null and ends
            // the request silently, as does an item id that doesn't resolve to a CraftItemData.
            CraftSlot craftSlot = GetCraftSlot(context.game, decorSlotId, craftSlotIndex);
            if (craftSlot == null) return;
            CraftItemData craftItemData = ItemData.GetItemById(craftSlot.craftItemId) as CraftItemData;
            if (craftItemData == null) return;

            // Continue only when crafting is in progress
            if (craftSlot.craftState == 1) {
                SanctuaryAISubController subController = context.ai.GetSubController<SanctuaryAISubController>();
                // The closures share one gem chest. The cost callback overwrites its dropCount
                // with the current instant cost each time it is called, and the not-enough branch
                // passes this same chest to the store, so the store gets the last amount the cost
                // callback set.
                LootData.Chest gemCost = LootData.Chest.ChestGems(0);
                ViewUtil.OpenSpeedUpActionDialog(context.game, context.view,
                    craftItemData.iconPrefab,
                    System.DateTimeOffset.FromUnixTimeSeconds(craftSlot.craftEndAt),
                    subController.IsCanWatchAdToSpeedUpCrafting(decorSlotId, craftSlotIndex),
                    CoreGameSettings.GetSettings().secSpeedUpPerAd,
                    () =>
                    {
                        // The price comes from the sub-controller on every call, so it follows the
                        // slot's current state rather than a value fixed when the dialog opened.
                        int gemCostInt = subController.GetInstantCraftGemCost(eventData.decorSlotId, eventData.craftSlotIndex);
                        gemCost.dropCount = gemCostInt;
                        return gemCost;
                    },
                    () =>
                    {
                        CraftSlot currentCraftSlot = GetCraftSlot(context.game, decorSlotId, craftSlotIndex);
                        if (currentCraftSlot?.craftState == 1) {
                            // The gem cost is computed again here instead of read from gemCost, so
                            // the affordability check uses the price at the moment of confirming.
                            LootData.Chest cost = LootData.Chest.ChestGems(
                                subController.GetInstantCraftGemCost(eventData.decorSlotId, eventData.craftSlotIndex));
                            if (context.game.IsHaveEnough(cost)) {
                                // After the instant craft, the slot is checked again and claimed
                                // through the normal claim event if it has reached the finished
                                // state.
                                subController.InstantGemCraft(decorSlotId, craftSlotIndex);

                                // Collect now that craft is done
                                ClaimItemIfDoneCrafting(context, decorSlotId, craftSlotIndex, eventData.flyUpWorldPosition);
                            } else {
                                // Instant crafting action failed, push to the right flow
                                StoreOverlay.OpenStoreByChestWhenNotEnough(context.game, context.view, gemCost);
                            }
                        }
                    },
                    () =>
                    {
                        CraftSlot currentCraftSlot = GetCraftSlot(context.game, decorSlotId, craftSlotIndex);
                        if (currentCraftSlot == null) return;
                        if (currentCraftSlot?.craftState == 1) {
                            // Watch AD to speed up
                            if (subController.IsCanWatchAdToSpeedUpCrafting(decorSlotId, craftSlotIndex)) {
                                context.ai.WatchAd("SanctuaryMakerSpeedUpCraft",
                                    Ads.SkyAdsCategory.Generic_SpeedUpServices, (result) =>
                                    {
                                        // The speed-up is only applied when the ad reports
                                        // success; a skipped or failed ad changes nothing and
                                        // shows no message.
                                        if (result) {
                                            subController.WatchAdSpeedUpCrafting(decorSlotId, craftSlotIndex);
                                        }
                                    });
                            } else {
                                // Too early, ad on Cooldown, etc
                                UIUtil.AddFloatingText(I2.Loc.ScriptLocalization.Common.TryAgain);
                            }
                        }
                    });
            }
        }

        /// <summary>
        /// Returns null when the decor is missing, isn't a crafting decor, has no slot array, or
        /// the index is at or past the array's length.
        /// </summary>
        CraftSlot GetCraftSlot(CoreGame game, string decorSlotId, int craftSlotIndex)
        {
            DecorSlot decorSlot = game.GetDecorSlot(decorSlotId);
            DecorSlotStateCraft decorSlotStateCraft = decorSlot?.decorSlotState as DecorSlotStateCraft;
            if (decorSlotStateCraft?.craftSlots == null) return null;
            if (craftSlotIndex >= decorSlotStateCraft.craftSlots.Length) return null;

            return decorSlotStateCraft.craftSlots[craftSlotIndex];
        }

        void ClaimItemIfDoneCrafting(GameLogicContext context, string decorSlotId, int craftSlotIndex, Vector2? flyUpWorldPosition)
        {
            CraftSlot craftSlot = GetCraftSlot(context.game, decorSlotId, craftSlotIndex);
            if (craftSlot == null) return;
            // State 2 is what this handler treats as finished; any other state leaves the slot
            // alone. The claim goes out as a pooled event to the view, so the regular claim
            // handler does the collecting.
            if (craftSlot.craftState == 2)
            {
                var eventData = EventDataPool.instance
                    .GetViewEventSanctuaryMakerClaimItemRequestedData(
                        decorSlotId, craftSlotIndex, flyUpWorldPosition);

                // Collect by making ViewEvent request again
                context.view.OnViewEventSanctuaryMakerClaimItemRequested(eventData);
            }
        }
    }

    // ---

    public class ViewEventSanctuaryMakerUnlockSlotRequestedAIHandler : ViewEventAIHandler
    {
        /// <summary>
        /// Unlocks a craft slot for gems. The price is read from the settings' unlock cost array at
        /// the slot index, so index 0 uses the first entry; when the player can't afford it, the
        /// store is opened with that cost instead.
        /// </summary>
        protected override void ExecuteInternal(GameLogicContext context,
            EventData myEventData)
        {
            ViewEventSanctuaryMakerUnlockSlotRequestedData eventData =
                (ViewEventSanctuaryMakerUnlockSlotRequestedData)myEventData;

            if (string.IsNullOrEmpty(eventData.decorSlotId))
            {
                SkyDebug.LogError($"[{nameof(ViewEventSanctuaryMakerUnlockSlotRequestedAIHandler)}].{nameof(ExecuteInternal)}: Invalid Id");
                return;
            }

            SkyDebug.Log($"[{nameof(ViewEventSanctuaryMakerUnlockSlotRequestedAIHandler)}] Unlock slot: "
                + $"Decor slot [{eventData.decorSlotId}], Slot index [{eventData.craftSlotIndex}]");

            // Pay gems
            LootData.Chest cost = LootData.Chest.ChestGems(CoreGameSettings.GetSettings().sanctuaryCraftSlotUnlockCosts[eventData.craftSlotIndex]);
            if (context.game.IsHaveEnough(cost))
            {
                SanctuaryAISubController subController = context.ai.GetSubController<SanctuaryAISubController>();
                subController.UnlockCraftSlot(eventData.decorSlotId, eventData.craftSlotIndex);
            }
            else
            {
                StoreOverlay.OpenStoreByChestWhenNotEnough(context.game, context.view, cost);
            }
        }
    }

    // ---

    public class ViewEventSanctuaryPotGrowItemRequestedAIHandler : ViewEventAIHandler
    {
        /// <summary>
        /// Starts growing an item in a sanctuary pot; both the decor slot id and the grow item id
        /// must be non-empty, and no other checks are made here.
        /// </summary>
        protected override void ExecuteInternal(GameLogicContext context,
            EventData myEventData)
        {
            ViewEventSanctuaryPotGrowItemRequestedData eventData =
                (ViewEventSanctuaryPotGrowItemRequestedData)myEventData;

            if (string.IsNullOrEmpty(eventData.decorSlotId) || string.IsNullOrEmpty(eventData.growItemId))
            {
                SkyDebug.LogError($"[{nameof(ViewEventSanctuaryPotGrowItemRequestedAIHandler)}].{nameof(ExecuteInternal)}: Invalid Id");
                return;
            }

            SanctuaryPotAISubController subController = context.ai.GetSubController<SanctuaryPotAISubController>();
            subController.GrowItem(eventData.decorSlotId, eventData.growItemId);
        }
    }
}
