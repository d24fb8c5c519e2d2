/*
 * Runs the crafting queues of the two sanctuary maker decor slots. Each maker has a fixed row of
 * craft slots that move through the empty, queued, crafting and crafted states. Slot arrays are
 * loaded lazily from each decor slot's key-value data store into fields on
 * SanctuaryAISubController, and every method here shares them. OnUpdateFourFPS finishes due
 * crafts, starts the next queued one and writes back dirty slots, in that order. Player actions
 * (queueing, claiming, unlocking, gem or ad speed-ups) validate through StandardMakerChecks,
 * change slot state, then rerun the four-FPS pass so the change is saved and shown at once. Other
 * helpers price missing ingredients in gems, sell barn items and keep a locally stored,
 * time-refilled count of ad speed-ups.
 */
using System;
using FixMath.NET;
using Miraren.Numeric;
using Miraren.TravellersCafe.Audio;
using Miraren.TravellersCafe.Buff;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.UI.MetaUI;
using UnityEngine;

namespace Miraren.TravellersCafe.AI
{
    /**
     * SubController that handles all decor slots that display crafts
     */
    public static class SanctuaryAISubControllerExtension
    {
        /// <summary>
        /// Upper bound of the stored ad speed-up count. It is also the value read when nothing is
        /// stored yet, so a new save starts full.
        /// </summary>
        public const int MAX_SANCTUARY_ADS_SPEED_UP = 6;
        /// <summary>
        /// One speed-up is regained for each full period of this many seconds since the stored
        /// last-use time, see RefreshSanctuaryAdsSpeedUpCount.
        /// </summary>
        public const int ADS_SPEED_UP_CD_SEC = 7200; // every 2 hrs
        /// <summary>
        /// Length of each maker's craft slot array, and the number of indexed data store key sets
        /// (0 to 4) read and written per maker.
        /// </summary>
        private const int MAX_CRAFT_SLOTS = 5;

        /// <summary>
        /// State codes persisted under CRAFT_STATE_{i}. EMPTY is also the default for a slot that
        /// has never been saved.
        /// </summary>
        private const int CRAFT_STATE_EMPTY = -1;
        private const int CRAFT_STATE_QUEUED = 0;
        private const int CRAFT_STATE_CRAFTING = 1;
        private const int CRAFT_STATE_CRAFTED = 2;
        /// <summary>
        /// Stored as craftEndAt whenever a slot is not crafting, so only a crafting slot carries a
        /// real end time.
        /// </summary>
        private const long UnixTimeStampCrafted = -1L;
        
        /**
         * Common checks used by several public exposed methods
         */
        [Flags]
        private enum MakerChecks
        {
            None = 0,
            /// <summary>
            /// One bit per check so callers can OR several together. At most one state bit is
            /// useful per call, because a slot cannot match two different expected states.
            /// </summary>
            IsSlotUnlocked = 1 << 0,
            IsStateEmpty = 1 << 1,
            IsStateQueued = 1 << 2,
            IsStateCrafting = 1 << 3,
            IsStateCrafted = 1 << 4,
        }
        
        /// <summary>
        /// Per-frame entry point. Only click handling runs here; crafting progress is advanced by
        /// the slower OnUpdateFourFPS.
        /// </summary>
        public static void OnUpdate(GameLogicContext context, SanctuaryAISubController controller, float deltaTime)
        {
            OnUpdateCheckDecorSlotClick(context, controller, deltaTime);
        }

        /// <summary>
        /// Does nothing until the sanctuary room is unlocked. Each maker whose player decor is
        /// unlocked gets finish, start, then save.
        /// </summary>
        public static void OnUpdateFourFPS(SanctuaryAISubController subController, GameLogicContext context)
        {
            var settings = CoreGameSettings.GetSettings();
            if (!context.game.IsRoomUnlocked(settings.sanctuaryRoomId)) return;
            var candyMakerDecorSlot = context.game.GetDecorSlot(settings.sanctuaryMaker1DecorSlotId);
            var chocMakerDecorSlot = context.game.GetDecorSlot(settings.sanctuaryMaker2DecorSlotId);

            if (candyMakerDecorSlot.IsHasPlayerDecorUnlocked())
            {
                // Finish runs before start so a craft that has ended is no longer seen as crafting
                // when the start step scans. Save runs last because the other two only change the
                // in-memory CraftSlot objects.
                OnUpdateFourFPSCraftSlotsCheckFinish(subController, context, candyMakerDecorSlot);
                OnUpdateFourFPSCraftSlotsCheckStart(subController, context, candyMakerDecorSlot);
                OnUpdateFourFPSDecorSlotStateAndSave(subController, context, candyMakerDecorSlot);
            }

            if (chocMakerDecorSlot.IsHasPlayerDecorUnlocked())
            {
                OnUpdateFourFPSCraftSlotsCheckFinish(subController, context, chocMakerDecorSlot);
                OnUpdateFourFPSCraftSlotsCheckStart(subController, context, chocMakerDecorSlot);
                OnUpdateFourFPSDecorSlotStateAndSave(subController, context, chocMakerDecorSlot);
            }
        }

        /// <summary>
        /// Polls the isClicked flag set on a maker's DecorSlotStateCraft and opens the matching
        /// item menu.
        /// </summary>
        private static void OnUpdateCheckDecorSlotClick(GameLogicContext context, SanctuaryAISubController controller, float deltaTime)
        {
            var settings = CoreGameSettings.GetSettings();
            if (!context.game.IsRoomUnlocked(settings.sanctuaryRoomId)) return;
            var candyMakerDecorSlot = context.game.GetDecorSlot(settings.sanctuaryMaker1DecorSlotId);
            var chocMakerDecorSlot = context.game.GetDecorSlot(settings.sanctuaryMaker2DecorSlotId);
            if (candyMakerDecorSlot.IsHasPlayerDecorUnlocked() && candyMakerDecorSlot?.decorSlotState is DecorSlotStateCraft candyMakerCrafting && candyMakerCrafting.isClicked)
            {
                // The flag is cleared first so the overlay opens once per click, not on every
                // frame.
                candyMakerCrafting.isClicked = false;
                OpenCandyItemMenuOverlay(context, controller);
            }
            else if (chocMakerDecorSlot.IsHasPlayerDecorUnlocked() && chocMakerDecorSlot?.decorSlotState is DecorSlotStateCraft chocMakerCrafting && chocMakerCrafting.isClicked)
            {
                chocMakerCrafting.isClicked = false;
                OpenChocItemMenuOverlay(context, controller);
            }
        }

        /**
         * Check for any crafting completed
         */
        private static void OnUpdateFourFPSCraftSlotsCheckFinish(SanctuaryAISubController subController, GameLogicContext context, DecorSlot decorSlot)
        {
            // Returns the shared cached array, so edits made here are seen by the start and save
            // steps in the same tick.
            CraftSlot[] craftSlots = GetCraftSlotsByDecorSlotId(subController, context, decorSlot.templateId);
            
            // Server time in Unix seconds, the same unit as craftEndAt.
            long currentTime = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            int firstFinishCraftSlotIndex = -1;
            
            // Picks the lowest-index crafting slot whose end time is at or before now.
            for (int i = 0; i < craftSlots.Length; i++)
            {
                var craftSlot = craftSlots[i];
                if (craftSlot.craftState != CRAFT_STATE_CRAFTING) continue;
                if (craftSlot.craftEndAt > currentTime) continue;

                firstFinishCraftSlotIndex = i;
                break;
            }

            if (firstFinishCraftSlotIndex < 0) return;
            
            // since it is at least 1 craft away from finishing, auto switch to the next item in queue
            long remainingTimeInSeconds = currentTime - craftSlots[firstFinishCraftSlotIndex].craftEndAt;
            // The overrun is how many seconds have passed since the end time. For example, an end
            // time 100 s ago leaves 100 s to spend on the queued items below.
            CraftState_Crafted(decorSlot, craftSlots[firstFinishCraftSlotIndex], firstFinishCraftSlotIndex);

            // Spends the overrun on queued items in index order. With 100 s left, a queued 60 s
            // item is marked crafted with 40 s remaining, and a following 90 s item starts
            // crafting and ends 50 s from now. An overrun of exactly zero skips the loop, and the
            // start step picks up the next queued item.
            for (int i = 0; i < craftSlots.Length && remainingTimeInSeconds > 0; i++)
            {
                var craftSlot = craftSlots[i];
                if (!craftSlot.isSlotUnlocked                     ) continue;
                if (craftSlot.craftState != CRAFT_STATE_QUEUED    ) continue;
                // Slots with no item id, or whose id does not map to CraftItemData, are passed
                // over without using any overrun.
                if (string.IsNullOrEmpty(craftSlot.craftItemId)   ) continue;
                if (ItemData.GetItemById(craftSlot.craftItemId) is not CraftItemData craftItemData) continue;

                if (craftItemData.craftSec <= remainingTimeInSeconds)
                {
                    remainingTimeInSeconds -= craftItemData.craftSec;
                    CraftState_Crafted(decorSlot, craftSlot, i);
                }
                else
                {
                    // Only the part of craftSec not already covered by the overrun is left to
                    // wait.
                    long remainderCraftSec = craftItemData.craftSec - remainingTimeInSeconds;
                    CraftState_StartCrafting(decorSlot, craftSlot, i, ServerTimeSubManager.serverTimeUtc.AddSeconds(remainderCraftSec));
                    // Ends the chain, so later queued slots wait behind this one.
                    remainingTimeInSeconds = 0;
                }
            }
        }

        /**
         * check for any crafts that need starting
         */
        private static void OnUpdateFourFPSCraftSlotsCheckStart(SanctuaryAISubController subController, GameLogicContext context, DecorSlot decorSlot)
        {
            // Stays -1 when no queued item is found.
            int firstQueuedSlotIndex = -1;
            CraftSlot[] craftSlots = GetCraftSlotsByDecorSlotId(subController, context, decorSlot.templateId);
            // Scans unlocked slots by index and stops at the first one that is either crafting or
            // queued with an item. If that slot is crafting, the maker is busy and nothing starts.
            for (int i = 0; i < craftSlots.Length; i++)
            {
                var craftSlot = craftSlots[i];
                if (!craftSlot.isSlotUnlocked        ) continue;
                if (craftSlot.craftState == CRAFT_STATE_CRAFTING)
                {
                    return; // just quit function if found any crafting
                }

                if (craftSlot.craftState != CRAFT_STATE_QUEUED) continue;
                if (string.IsNullOrEmpty(craftSlot.craftItemId)) continue;
                firstQueuedSlotIndex = i;
                break;
            }
            if (firstQueuedSlotIndex < 0) return; // no crafting and no queue
            // An item id that no longer maps to CraftItemData leaves the slot queued and not
            // started.
            if (ItemData.GetItemById(craftSlots[firstQueuedSlotIndex].craftItemId) is not CraftItemData firstQueuedCraftItemData) return;
                        
            // The new end time is now plus the item's full craft time.
            CraftState_StartCrafting(decorSlot, craftSlots[firstQueuedSlotIndex], firstQueuedSlotIndex, ServerTimeSubManager.serverTimeUtc.AddSeconds(firstQueuedCraftItemData.craftSec));
        }
        
        /**
         * this needs to be last...
         *   after any CraftState_Xxx change, set the decor slot state to null
         *   call this function to set decor slot state and save all craft slots
         */
        private static void OnUpdateFourFPSDecorSlotStateAndSave(SanctuaryAISubController subController, GameLogicContext context, DecorSlot decorSlot)
        {
            // Check for dirty craft slot data and save them
            bool isCraftSlotDirty = false;
            // Slots are written only when their dirty flag is set, and SaveCraftSlot clears that
            // flag, so a tick with no changes writes nothing.
            CraftSlot[] craftSlots = GetCraftSlotsByDecorSlotId(subController, context, decorSlot.templateId);
            for (int i = 0; i < craftSlots.Length; i++)
            {
                if (!craftSlots[i].isDirty) continue;
                isCraftSlotDirty = true;
                SaveCraftSlot(decorSlot, craftSlots[i], i);
            }
            
            // Set the decor slot state, something is dirty or don't have the correct type
            if (decorSlot.decorSlotState is not DecorSlotStateCraft || isCraftSlotDirty)
            {
                // A new state object holding the shared array is set when the current state is
                // missing, of another type, or any slot was saved. Callers that set the state to
                // null rely on this to force a display rebuild.
                decorSlot.SetDecorSlotState(new DecorSlotStateCraft() { craftSlots = craftSlots });
            }
        }

        /// <summary>
        /// Empties every unlocked slot of the given maker in the shared array. Queued or crafted
        /// items are dropped without granting loot or refunding cost, and nothing is written to the
        /// data store here.
        /// </summary>
        public static void TutorialClearSlots(SanctuaryAISubController subController, GameLogicContext context, DecorSlot decorSlot)
        {
            CraftSlot[] craftSlots = GetCraftSlotsByDecorSlotId(subController, context, decorSlot.templateId);
            for (int i = 0; i < craftSlots.Length; i++)
            {
                CraftSlot craftSlot = craftSlots[i];
                if (!craftSlot.isSlotUnlocked) continue;
                CraftState_Empty(decorSlot, craftSlot, i);
            }
        }

        /// <summary>
        /// Reads persisted CRAFT_STATE_{i} values straight from each maker's data store rather than
        /// the CraftSlot arrays, so it needs only a CoreGame. Returns true as soon as any slot of
        /// either unlocked maker is crafted.
        /// </summary>
        public static bool IsCanClaimItemCached(CoreGame game)
        {
            var settings = CoreGameSettings.GetSettings();
            if (!game.IsRoomUnlocked(settings.sanctuaryRoomId)) return false;
            var candyMakerDecorSlot = game.GetDecorSlot(settings.sanctuaryMaker1DecorSlotId);
            if (candyMakerDecorSlot.IsHasPlayerDecorUnlocked())
            {
                for (int i=0; i<MAX_CRAFT_SLOTS; i++)
                {
                    if (candyMakerDecorSlot.GetDataStoreValue($"CRAFT_STATE_{i}", CRAFT_STATE_EMPTY) == CRAFT_STATE_CRAFTED)
                    {
                        return true; // found at least 1
                    }
                }
            }

            // The same variable is reused for the second maker.
            candyMakerDecorSlot = game.GetDecorSlot(settings.sanctuaryMaker2DecorSlotId);
            if (candyMakerDecorSlot.IsHasPlayerDecorUnlocked())
            {
                for (int i = 0; i < MAX_CRAFT_SLOTS; i++)
                {
                    if (candyMakerDecorSlot.GetDataStoreValue($"CRAFT_STATE_{i}", CRAFT_STATE_EMPTY) == CRAFT_STATE_CRAFTED)
                    {
                        return true; // found at least 1
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Works from persisted values only. firstDoneUnix receives the seconds left on a crafting
        /// slot, and allDoneUnix receives that plus the craftSec of every queued item. For example,
        /// 120 s left plus two queued 300 s items gives 120 and 720.
        /// </summary>
        public static void GetCraftCompleteTimesCached(CoreGame game, string decorSlotId, out string firstItemId, out long firstDoneUnix, out long allDoneUnix)
        {
            // These defaults are what callers get when the id is not a maker or the maker's decor
            // is locked.
            firstDoneUnix = -1;
            allDoneUnix = -1;
            firstItemId = null;
            var settings = CoreGameSettings.GetSettings();
            if (decorSlotId != settings.sanctuaryMaker1DecorSlotId && decorSlotId != settings.sanctuaryMaker2DecorSlotId) return;
            var decorSlot = game.GetDecorSlot(decorSlotId);
            if (!decorSlot.IsHasPlayerDecorUnlocked()) return;
            
            long totalTime = 0;
            for (int i=0; i<MAX_CRAFT_SLOTS; i++)
            {
                int state = decorSlot.GetDataStoreValue($"CRAFT_STATE_{i}", CRAFT_STATE_EMPTY); 
                // If several crafting slots were stored, the last one found sets firstDoneUnix and
                // firstItemId, and each adds its seconds to the total.
                if (state == CRAFT_STATE_CRAFTING)
                {
                    long endAt = decorSlot.GetDataStoreValue($"CRAFT_END_AT_{i}", -1L);
                    long first = endAt - ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
                    // A crafting slot already past its end is not counted. With no counted
                    // crafting slot, firstDoneUnix stays -1 and firstItemId stays null, while
                    // queued items still add up.
                    if (first >= 0)
                    {
                        firstDoneUnix = first;
                        totalTime += first;
                        firstItemId = decorSlot.GetDataStoreValue($"CRAFT_ITEM_ID_{i}", (string)null);
                    }
                }
                else if (state == CRAFT_STATE_QUEUED)
                {
                    string itemId = decorSlot.GetDataStoreValue($"CRAFT_ITEM_ID_{i}", (string) null);
                    if (ItemData.GetItemById(itemId) is CraftItemData craftItemData)
                    {
                        totalTime += craftItemData.craftSec;
                    }
                }
            }
            allDoneUnix = totalTime;
        }
        
        /// <summary>
        /// Throws InsufficientCount before any change when the barn holds fewer than count.
        /// </summary>
        public static void SellBarnItem(SanctuaryAISubController subController, GameLogicContext context, string barnItemId, int count)
        {
            var hasCount = context.game.GetBarnItemCount(barnItemId);
            if (hasCount < count)
            {
                SkyDebug.Log($"[SanctuaryAISubControllerExtension].SellBarnItem Insufficient {barnItemId} Has: {hasCount} Sell: {count}");
                throw new UnityException(nameof(ErrorMessages.InsufficientCount));
            }
            var itemData = ItemData.GetItemById(barnItemId);
            // The item's sellPrice chest describes one unit, so its dropCount times count is the
            // payout. For example, 15 per unit times 4 gives 60.
            SkyNum totalSellPrice = itemData.sellPrice.dropCount * count;
            var lootData = new LootData.Chest(itemData.sellPrice);
            lootData.dropCount = totalSellPrice;
            // Barn stock is removed at once, while the loot may only be granted after the
            // animation ends.
            context.game.ModifyBarnItemCount(barnItemId, -count);
            var lootGainSubView = context.view.GetSubView<LootGainSubView>();
            if (lootGainSubView.IsSupportFlyUpLootGain(lootData.specType))
            {
                // With fly-up support, the loot is granted in the completion callback; otherwise
                // it is granted immediately below.
                lootGainSubView.PlayFlyUpLootGain(context.view, lootData, flyupOptions: new LootGainSubView.FlyupOptions(showTotal:true), onCompleteCB: ()=>
                {
                    context.game.GrantLoot(lootData);
                });
            }
            else
            {
                context.game.GrantLoot(lootData);
            }
        }
            
        /// <summary>
        /// Shared guard for the public maker actions. Checks run in a fixed order: room unlocked,
        /// decor slot is a maker, player decor unlocked, index in range, then each requested flag.
        /// The first failure logs with functionName and throws a UnityException whose message is
        /// the ErrorMessages member name.
        /// </summary>
        private static void StandardMakerChecks(string functionName, SanctuaryAISubController subController, GameLogicContext context, string decorSlotId, int craftSlotIndex, int makerCheckFlags)
        {
            var settings = CoreGameSettings.GetSettings();
            if (!context.game.IsRoomUnlocked(settings.sanctuaryRoomId)) 
            {
                SkyDebug.Log($"[SanctuaryAISubController].{functionName} sanctuary is not unlocked");
                throw new UnityException(nameof(ErrorMessages.RoomNotUnlocked));
            }
            if (decorSlotId != settings.sanctuaryMaker1DecorSlotId && decorSlotId != settings.sanctuaryMaker2DecorSlotId)
            {
                SkyDebug.Log($"[SanctuaryAISubController].{functionName} {decorSlotId} is not a crafting slot");
                throw new UnityException(nameof(ErrorMessages.NotCraftingSlot));
            }
            
            // A null decor slot is treated the same as one without unlocked player decor.
            var decorSlot = context.game.GetDecorSlot(decorSlotId);
            if (decorSlot == null || !decorSlot.IsHasPlayerDecorUnlocked())
            {
                SkyDebug.Log($"[SanctuaryAISubController].{functionName} {decorSlotId} does not have player decor unlocked");
                throw new UnityException(nameof(ErrorMessages.StillDirty));
            }

            var craftSlots = GetCraftSlotsByDecorSlotId(subController, context, decorSlot.templateId);
            // The index must be within 0 to MAX_CRAFT_SLOTS - 1, since the cached array always has
            // that length.
            if (craftSlotIndex < 0 || craftSlotIndex >= craftSlots.Length)
            {
                SkyDebug.Log($"[SanctuaryAISubController].{functionName} {decorSlotId} does not have craft slot index: {craftSlotIndex}");
                throw new UnityException(nameof(ErrorMessages.CraftSlotOutOfRange));
            }
            var craftSlot = craftSlots[craftSlotIndex];

            // IsSlotUnlocked
            if ((makerCheckFlags & (int)MakerChecks.IsSlotUnlocked) > 0)
            {
                if (craftSlot == null || !craftSlot.isSlotUnlocked)
                {
                    SkyDebug.Log($"[SanctuaryAISubController].{functionName} {decorSlotId} craft slot index: {craftSlotIndex} is not yet unlocked");
                    throw new UnityException(nameof(ErrorMessages.CraftSlotIsLocked));
                }
            }
            
            // IsStateEmpty
            if ((makerCheckFlags & (int)MakerChecks.IsStateEmpty) > 0 && craftSlot.craftState != CRAFT_STATE_EMPTY)
            {
                SkyDebug.Log($"[SanctuaryAISubController].{functionName} {decorSlotId} craft slot index: {craftSlotIndex} craft state: {craftSlot.craftState} Expected: {CRAFT_STATE_EMPTY}");
                throw new UnityException(nameof(ErrorMessages.NotEmpty));
            }
            
            // IsStateQueued
            if ((makerCheckFlags & (int)MakerChecks.IsStateQueued) > 0 && craftSlot.craftState != CRAFT_STATE_QUEUED)
            {
                SkyDebug.Log($"[SanctuaryAISubController].{functionName} {decorSlotId} craft slot index: {craftSlotIndex} craft state: {craftSlot.craftState} Expected: {CRAFT_STATE_QUEUED}");
                throw new UnityException(nameof(ErrorMessages.NotQueued));
            }
            
            // IsStateCrafting
            if ((makerCheckFlags & (int)MakerChecks.IsStateCrafting) > 0 && craftSlot.craftState != CRAFT_STATE_CRAFTING)
            {
                SkyDebug.Log($"[SanctuaryAISubController].{functionName} {decorSlotId} craft slot index: {craftSlotIndex} craft state: {craftSlot.craftState} Expected: {CRAFT_STATE_CRAFTING}");
                throw new UnityException(nameof(ErrorMessages.NotCrafting));
            }
            
            // IsStateCrafted
            if ((makerCheckFlags & (int)MakerChecks.IsStateCrafted) > 0 && craftSlot.craftState != CRAFT_STATE_CRAFTED)
            {
                SkyDebug.Log($"[SanctuaryAISubController].{functionName} {decorSlotId} craft slot index: {craftSlotIndex} craft state: {craftSlot.craftState} Expected: {CRAFT_STATE_CRAFTED}");
                throw new UnityException(nameof(ErrorMessages.NotCrafted));
            }
        }

        /// <summary>
        /// Queues an item into an empty, unlocked slot and pays its ingredient cost up front.
        /// </summary>
        public static void QueueCraftItem(SanctuaryAISubController subController, GameLogicContext context, string decorSlotId, int craftSlotIndex, string craftItemId)
        {
            StandardMakerChecks(nameof(QueueCraftItem), subController, context, decorSlotId, craftSlotIndex, (int)(MakerChecks.IsStateEmpty | MakerChecks.IsSlotUnlocked));
            
            var decorSlot  = context.game.GetDecorSlot(decorSlotId);
            var craftSlots = GetCraftSlotsByDecorSlotId(subController, context, decorSlotId);
            var craftSlot  = craftSlots[craftSlotIndex];
            
            // Unknown ids, and items that are not craft items, are rejected before anything is
            // charged.
            if (ItemData.GetItemById(craftItemId) is not CraftItemData craftItemData)
            {
                SkyDebug.Log($"[SanctuaryAISubController].QueueItem {decorSlotId} {craftItemId} is not a valid craft item");
                throw new UnityException(nameof(ErrorMessages.InvalidCraftItem));
            }

            // Make sure user have enough to craft the item
            LootData.Chest[] costs = craftItemData.cost;
            // All costs, the star requirement and the decor prerequisite are checked before the
            // first ConsumeCost, so a failing check leaves the player's resources untouched.
            foreach (var cost in costs)
            {
                if (!context.game.IsHaveEnough(cost))
                {
                    SkyDebug.Log($"[SanctuaryAISubController].QueueItem {decorSlotId} {craftItemId} requires {cost} but we have {context.game.GetBarnItemCount(cost.dropType)}");
                    throw new UnityException(nameof(ErrorMessages.InsufficientCraftCost));
                }
            }

            // Make sure user has enough stars to craft the item
            SkyNum stars = context.game.CountPerkValue(SpecType.StarsPerk);
            // The star perk value is rounded to a whole number before it is compared with
            // starsReq.
            if (stars.RoundToLong() < craftItemData.starsReq)
            {
                SkyDebug.Log($"[SanctuaryAISubController].QueueItem {decorSlotId} {craftItemId} requires {craftItemData.starsReq} but we have {stars}");
                throw new UnityException(nameof(ErrorMessages.InsufficientStars));
            }
            
            // Make sure user have decor unlocked if any prereq to craft the item
            if (!string.IsNullOrEmpty(craftItemData.decorIdReq) && !context.game.IsDecorUnlocked(craftItemData.decorIdReq))
            {
                SkyDebug.Log($"[SanctuaryAISubController].QueueItem {decorSlotId} {craftItemId} requires {craftItemData.decorIdReq} but we don't have it unlocked");
                throw new UnityException(nameof(ErrorMessages.InsufficientDecor));
            }
            
            // Consume the cost to create the item
            foreach (var cost in costs)
            {
                context.game.ConsumeCost(cost);
            }
            
            // A queued slot has no end time. The start step in the rerun below gives it one if
            // nothing else in this maker is crafting.
            CraftState_Queue(decorSlot, craftSlot, craftSlotIndex, craftItemData);
            AudioTrigger.PlaySound("SFX_GuestServed");
            decorSlot.SetDecorSlotState(null); // Force refresh display
            // The finish, start and save steps all run within this call, so the queued slot is
            // persisted before it returns.
            OnUpdateFourFPS(subController, context); // All queues use 1st item craft time, maybe first in queue start craft now
        }

        /// <summary>
        /// Moves a crafted item to the barn, frees its slot and shifts the remaining items forward.
        /// </summary>
        public static void ClaimCraftedItem(SanctuaryAISubController subController, GameLogicContext context, string decorSlotId, int craftSlotIndex, Vector2? fromWorldPos, bool isVerifyBarnFull)
        {
            StandardMakerChecks(nameof(ClaimCraftedItem), subController, context, decorSlotId, craftSlotIndex, (int)(MakerChecks.IsStateCrafted | MakerChecks.IsSlotUnlocked));
            var decorSlot  = context.game.GetDecorSlot(decorSlotId);
            var craftSlots = GetCraftSlotsByDecorSlotId(subController, context, decorSlotId);
            var craftSlot  = craftSlots[craftSlotIndex];
            if (ItemData.GetItemById(craftSlot.craftItemId) is not CraftItemData craftItemData)
            {
                SkyDebug.Log($"[SanctuaryAISubControllerExtension].ClaimCraftedItem {decorSlotId} craft slot index: {craftSlotIndex} Invalid Craft Item: "+craftSlot.craftItemId);
                throw new UnityException(nameof(ErrorMessages.InvalidItem));
            }

            // The barn limit is only enforced when the caller asks for it. A barn at or above
            // capacity blocks the claim.
            if (isVerifyBarnFull)
            {
                int barnMax = context.game.CountPerkValue(SpecType.BarnCapacity).RoundToInt();
                int barnUsage = context.game.GetAllBarnItemCount();
                if (barnUsage >= barnMax)
                {
                    SkyDebug.Log("[SanctuaryAISubControllerExtension].ClaimCraftedItem BarnUsage: "+barnUsage+"/"+barnMax);
                    throw new UnityException(nameof(ErrorMessages.BarnOutOfSpace));
                }
            }
            
            // The loot is one unit of the crafted template.
            var lootData = LootData.Chest.ChestCraftItem(craftItemData.templateId, 1);
            // The slot is emptied before compaction, so compaction moves it to the back of the
            // row.
            CraftState_Empty(decorSlot, craftSlot, craftSlotIndex);
            context.game.GrantLoot(lootData, fromWorldPos: fromWorldPos);
            AudioTrigger.PlaySound("SFX_ItemPickUp");
            SpecialUnitsBuffManager.OnBuffClaimMakerItem(context, lootData, decorSlot.templateId);
            // Compacts in place, so the shared array now holds its non-empty slots first.
            CompactCraftSlots(craftSlots);

            var settings = CoreGameSettings.GetSettings();
            // The stats counter is chosen by which maker the item was claimed from.
            if (decorSlotId == settings.sanctuaryMaker1DecorSlotId)
            {
                subController.candyMakerCraftSlots = craftSlots;
                context.game.playerStatsManager.ModifyStats(PlayStats.StatsSweetsCrafted);
            }
            else if (decorSlotId == settings.sanctuaryMaker2DecorSlotId)
            {
                subController.chocMakerCraftSlots = craftSlots;
                context.game.playerStatsManager.ModifyStats(PlayStats.StatsChocolatesCrafted);
            }
            
            // Compaction marked every slot dirty, so this pass rewrites all five positions.
            OnUpdateFourFPS(subController, context); // this will spawn timer in the next 4fps tick
        }

        /// <summary>
        /// Stable partition. Non-empty slots keep their relative order at the front and empty ones
        /// move to the back, but unlock flags stay with positions. For example, [crafted A, empty,
        /// queued B, empty locked, empty locked] becomes [A, B, empty, empty locked, empty locked],
        /// with positions 0 to 2 still unlocked.
        /// </summary>
        private static void CompactCraftSlots(CraftSlot[] craftSlots)
        {
            var filledSlots = new System.Collections.Generic.List<CraftSlot>();
            var emptySlots  = new System.Collections.Generic.List<CraftSlot>();
            var unlockFlags = new System.Collections.Generic.List<bool>();

            // Separate filled and empty slots, and remember their original unlock flags
            foreach (var craftSlot in craftSlots)
            {
                if (craftSlot.craftState == CRAFT_STATE_EMPTY) emptySlots.Add(craftSlot);
                else filledSlots.Add(craftSlot);
                // Flags are recorded by original position, before anything is reordered.
                unlockFlags.Add(craftSlot.isSlotUnlocked);
            }

            // Combine filled first, then empty at the end
            var reorderedSlots = new System.Collections.Generic.List<CraftSlot>(filledSlots);
            reorderedSlots.AddRange(emptySlots);

            // Reassign contents into the original array
            for (int i = 0; i < craftSlots.Length; i++)
            {
                // The same CraftSlot objects in the new order. The list length equals
                // craftSlots.Length because every slot went into one of the two lists.
                craftSlots[i] = reorderedSlots[i];

                // Restore original unlocked status
                craftSlots[i].SetIsSlotUnlocked(unlockFlags[i]);
                // make sure everything is set as dirty to update display and save
                craftSlots[i].ForceIsDirty();
            }
        }
        
        /// <summary>
        /// Buys a locked slot with gems. MakerChecks.None is used because this slot is expected to
        /// be locked.
        /// </summary>
        public static void UnlockCraftSlot(SanctuaryAISubController subController, GameLogicContext context, string decorSlotId, int craftSlotIndex)
        {
            StandardMakerChecks(nameof(UnlockCraftSlot), subController, context, decorSlotId, craftSlotIndex, (int)MakerChecks.None);
            var decorSlot  = context.game.GetDecorSlot(decorSlotId);
            var craftSlots = GetCraftSlotsByDecorSlotId(subController, context, decorSlot.templateId);
            var craftSlot  = craftSlots[craftSlotIndex];
            if (craftSlot == null || craftSlot.isSlotUnlocked)
            {
                SkyDebug.Log($"[SanctuaryAISubController].UnlockCraftSlot {decorSlotId} Slot: {craftSlotIndex} is already unlocked");
                throw new UnityException(nameof(ErrorMessages.SlotAlreadyUnlocked));
            }
            
            var settings = CoreGameSettings.GetSettings();
            // The index is clamped into the cost table, so slots past its end reuse the last
            // price. For example, with three prices, slot 4 costs the third.
            int index = Mathf.Clamp(craftSlotIndex, 0, settings.sanctuaryCraftSlotUnlockCosts.Length-1);
            LootData.Chest cost = LootData.Chest.ChestGems(settings.sanctuaryCraftSlotUnlockCosts[index]);
            if (!context.game.IsHaveEnough(cost))
            {
                SkyDebug.Log($"[SanctuaryAISubController].UnlockCraftSlot {decorSlotId} Not enough gems to unlock: {craftSlotIndex}");
                throw new UnityException(nameof(ErrorMessages.InsufficientGems));
            }
            context.game.ConsumeCost(cost);
            
            craftSlot.SetIsSlotUnlocked(true);
            CraftState_Empty(decorSlot, craftSlot, craftSlotIndex); // Just to save the craftSlot
            // This pass writes the new unlocked flag to the data store and rebuilds the display
            // state.
            OnUpdateFourFPS(subController, context);
        }

        /// <summary>
        /// Gem price to finish a slot now: remaining seconds divided by secSpeedUpPerGem, rounded
        /// up.
        /// </summary>
        public static int GetInstantCraftGemCost(SanctuaryAISubController subController, GameLogicContext context, string decorSlotId, int craftSlotIndex)
        {
            StandardMakerChecks(nameof(GetInstantCraftGemCost), subController, context, decorSlotId, craftSlotIndex, (int)MakerChecks.IsSlotUnlocked);
            var decorSlot  = context.game.GetDecorSlot(decorSlotId);
            var craftSlots = GetCraftSlotsByDecorSlotId(subController, context, decorSlotId);
            var craftSlot  = craftSlots[craftSlotIndex];
            var settings   = CoreGameSettings.GetSettings();

            long remainingSec = 0;
            if (craftSlot.craftState == CRAFT_STATE_CRAFTING)
            {
                // This can be zero or negative once the end time has passed, which yields a price
                // of 0.
                remainingSec = craftSlot.craftEndAt - ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            }
            else if (craftSlot.craftState == CRAFT_STATE_QUEUED)
            {
                // A queued item is priced at its full craft time.
                remainingSec = (ItemData.GetItemById(craftSlot.craftItemId) as CraftItemData).craftSec;
            }
            if (remainingSec <= 0) return 0;
            
            SkyNum tempRound = (SkyNum)remainingSec / settings.secSpeedUpPerGem;
            // For example, 250 s left at 60 s per gem is about 4.17, charged as 5 gems. Empty or
            // crafted slots have 0 s remaining and cost nothing.
            return (int)tempRound.CeilToLong();
        }

        /// <summary>
        /// Pays gems to mark a crafting or queued slot as crafted at once.
        /// </summary>
        public static void InstantGemCraft(SanctuaryAISubController subController, GameLogicContext context, string decorSlotId, int craftSlotIndex)
        {
            StandardMakerChecks(nameof(GetInstantCraftGemCost), subController, context, decorSlotId, craftSlotIndex, (int)MakerChecks.IsSlotUnlocked);
            var decorSlot  = context.game.GetDecorSlot(decorSlotId);
            var craftSlots = GetCraftSlotsByDecorSlotId(subController, context, decorSlotId);
            var craftSlot  = craftSlots[craftSlotIndex];
            if (string.IsNullOrEmpty(craftSlot.craftItemId)) 
            {
                SkyDebug.Log($"[SanctuaryAISubControllerExtension].InstantGemCraft craftItemId is null");
                throw new UnityException(nameof(ErrorMessages.NotCrafting));
            }
            // An already crafted slot returns without any charge.
            if (craftSlot.craftState == CRAFT_STATE_CRAFTED) return;
            
            int instantCraftCost = GetInstantCraftGemCost(subController, context, decorSlotId, craftSlotIndex);
            // A zero price, such as for an end time already passed, charges nothing and leaves
            // completion to the four-FPS finish check.
            if (instantCraftCost <= 0) return;
            
            LootData.Chest cost = LootData.Chest.ChestGems(instantCraftCost);
            if (!context.game.IsHaveEnough(cost))
            {
                throw new UnityException(nameof(ErrorMessages.InsufficientCost));
            }
            context.game.ConsumeCost(cost);
            
            // Jumps straight to crafted, also from the queued state. A queued item skips its wait,
            // and the rerun below can start the next one.
            CraftState_Crafted(decorSlot, craftSlot, craftSlotIndex);
            OnUpdateFourFPS(subController, context);
        }
        
        /// <summary>
        /// Read-only check for the ad button. It uses the stored count without the time-based
        /// refill.
        /// </summary>
        public static bool IsCanWatchAdToSpeedUpCrafting(SanctuaryAISubController subController, GameLogicContext context, string decorSlotId, int craftSlotIndex)
        {
            // Runs the same checks as WatchAdSpeedUpCrafting, so failures log under that name.
            StandardMakerChecks(nameof(WatchAdSpeedUpCrafting), subController, context, decorSlotId, craftSlotIndex, (int)MakerChecks.IsSlotUnlocked);
            var decorSlot  = context.game.GetDecorSlot(decorSlotId);
            var craftSlots = GetCraftSlotsByDecorSlotId(subController, context, decorSlotId);
            var craftSlot  = craftSlots[craftSlotIndex];
            if (string.IsNullOrEmpty(craftSlot.craftItemId)) return false;
            if (craftSlot.craftState != CRAFT_STATE_CRAFTING) return false;
            
            return GetCachedSanctuaryAdsSpeedUpCount(context.game) > 0;
        }
        

        /// <summary>
        /// Shortens a crafting slot's end time by secSpeedUpPerAd and spends one ad speed-up.
        /// </summary>
        public static void WatchAdSpeedUpCrafting(SanctuaryAISubController subController, GameLogicContext context, string decorSlotId, int craftSlotIndex)
        {
            StandardMakerChecks(nameof(WatchAdSpeedUpCrafting), subController, context, decorSlotId, craftSlotIndex, (int)MakerChecks.IsSlotUnlocked);
            var decorSlot  = context.game.GetDecorSlot(decorSlotId);
            var craftSlots = GetCraftSlotsByDecorSlotId(subController, context, decorSlotId);
            var craftSlot  = craftSlots[craftSlotIndex];
            if (string.IsNullOrEmpty(craftSlot.craftItemId)) 
            {
                SkyDebug.Log($"[SanctuaryAISubControllerExtension].WatchAdSpeedUpCrafting craftItemId is null");
                throw new UnityException(nameof(ErrorMessages.NotCrafting));
            }
            if (craftSlot.craftState == CRAFT_STATE_CRAFTED) return;
            if (craftSlot.craftState != CRAFT_STATE_CRAFTING)
            {
                SkyDebug.Log($"[SanctuaryAISubControllerExtension].WatchAdSpeedUpCrafting expected state: {CRAFT_STATE_CRAFTING} but is {craftSlot.craftState}");
                throw new UnityException(nameof(ErrorMessages.NotCrafting));
            }

            int speedUpAvailable = GetCachedSanctuaryAdsSpeedUpCount(context.game);
            if (speedUpAvailable <= 0)
            {
                SkyDebug.Log($"[SanctuaryAISubControllerExtension].WatchAdSpeedUpCrafting has: {speedUpAvailable} watch ad speed ups");
                throw new UnityException(nameof(ErrorMessages.InsufficientResource));
            }
            
            var settings   = CoreGameSettings.GetSettings();
            // Clamped at now so the end never moves into the past. For example, 500 s left with an
            // 1800 s speed-up ends now, and the rerun marks the slot crafted because its end is no
            // longer after the current time.
            long newEndAt  = craftSlot.craftEndAt - settings.secSpeedUpPerAd;
            long nowAt     = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            if (newEndAt < nowAt)
            {
                newEndAt = nowAt;
            }
            // The end time is edited on the shared array, then the pass below finishes, starts and
            // saves as needed.
            craftSlot.SetCraftEndAt(newEndAt);
            OnUpdateFourFPS(subController, context);
            // The count is reduced only after the speed-up has been applied.
            OnSanctuaryWatchAdToSpeedUp(context.game);
        }

        /// <summary>
        /// Seconds needed to produce one unit from scratch: growSec for grow items, or craftSec
        /// plus each ingredient's refill time times its count, computed recursively. For example, a
        /// 300 s craft needing 2 of a 60 s grow item is 300 + 2 × 60 = 420.
        /// </summary>
        public static int GetRefillCostSec(string barnItemId)
        {
            if (ItemData.GetItemById(barnItemId) is not BarnItemData barnItemData)
            {
                // Unknown ids and non-barn items count as 0 seconds.
                return 0;
            }
            if (barnItemData is GrowItemData growItemData)
            {
                return growItemData.growSec;
            }
            if (barnItemData is CraftItemData craftItemData)
            {
                int totalRefillSeconds = craftItemData.craftSec;
                foreach (var craftCost in craftItemData.cost)
                {
                    totalRefillSeconds += GetRefillCostSec(craftCost.dropType) * craftCost.dropCount.RoundToInt(); // dropCount is count of the above items
                }
                return totalRefillSeconds;
            }
            // Any other barn item type throws UnsupportedSpecType.
            SkyDebug.Log("[SanctuaryAISubControllerExtension].GetRefillCost only supports Grow and CraftItem");
            throw new UnityException(nameof(ErrorMessages.UnsupportedSpecType));
        }
        
        /// <summary>
        /// Returns true as soon as one cost's rounded count exceeds what the barn holds. Throws for
        /// chests that are neither craft nor grow items.
        /// </summary>
        public static bool IsHaveMissingIngredient(CoreGame game, LootData.Chest[] costs)
        {
            foreach (var chest in costs)
            {
                if (chest.specType != SpecType.CraftItem && chest.specType != SpecType.GrowItem)
                {
                    throw new UnityException(nameof(ErrorMessages.UnsupportedSpecType));
                }
                int cost  = chest.dropCount.RoundToInt();
                int owned = game.GetBarnItemCount(chest.dropType);
                if (cost > owned) return true;
            }
            return false;
        }

        /// <summary>
        /// Builds the list of ingredients the player lacks, and the gem price of providing them,
        /// from GetRefillCostSec.
        /// </summary>
        public static MissingItemResult GetMissingIngredientsAndRefillCost(CoreGame game, LootData.Chest[] costs, string decorSlotId)
        {
            // costs: input costs, a chest can be a count of a CraftItem or GrowItem
            // dropCount: count of the item desired
            // dropType: template id of the CraftItem or GrowItem
            var remainingCost = new System.Collections.Generic.Dictionary<string, int>(); // <dropType, dropCount>
            foreach (var chest in costs)
            {
                if (chest.specType != SpecType.CraftItem && chest.specType != SpecType.GrowItem)
                {
                    throw new UnityException(nameof(ErrorMessages.UnsupportedSpecType));
                }
                int      owned               = game.GetBarnItemCount(chest.dropType);
                // Each chest is compared with the whole owned count on its own. So two chests
                // asking for 3 of one item, with 2 owned, add 1 and 1 for a total deficit of 2.
                int deficit = chest.dropCount.RoundToInt() - owned;
                if (deficit > 0)
                {
                    // remember how much extra needed, if have plenty it will clamp down to zero
                    if (!remainingCost.ContainsKey(chest.dropType))
                    {
                        remainingCost.Add(chest.dropType, 0);
                    }
                    remainingCost[chest.dropType] += deficit;
                }
            }
            var missingItems = new System.Collections.Generic.List<LootData.Chest>();
            int refillCostSec = 0;
            foreach (var kvp in remainingCost)
            {
                // look up the item, see if it is a CraftItem or GrowItem
                var itemData = ItemData.GetItemById(kvp.Key) as BarnItemData;
                // Ids whose data is neither a craft item nor a grow item add nothing to the list
                // or the time.
                if (itemData is CraftItemData)
                {
                    missingItems.Add(LootData.Chest.ChestCraftItem(itemData.templateId, kvp.Value));
                    // Seconds for one unit times the missing count, for example 420 s × 2 = 840 s.
                    refillCostSec += GetRefillCostSec(itemData.templateId) * kvp.Value;
                }
                else if (itemData is GrowItemData)
                {
                    missingItems.Add(LootData.Chest.ChestGrowItem(itemData.templateId, kvp.Value));
                    refillCostSec += GetRefillCostSec(itemData.templateId) * kvp.Value;
                }
            }
            var settings   = CoreGameSettings.GetSettings();
            if (decorSlotId == settings.sanctuaryMaker2DecorSlotId && game.playerStatsManager.GetStats(PlayStats.StatsChocolatesCrafted) <= 0) // Special case for choc, refill is free until they've crafted once
            {
                refillCostSec = 0;
            }
            // The gem refill price is ceil(refillCostSec / secSpeedUpPerGem). For example, 840 s
            // at 60 s per gem is 14 gems, and 0 s costs 0 gems.
            return new MissingItemResult
            {
                decorSlotId = decorSlotId,
                    originalCosts = costs,
                    missingItems  = missingItems.ToArray(),
                    refillCost    = LootData.Chest.ChestGems((int)Fix64Util.CeilToInt((Fix64)refillCostSec / (Fix64)settings.secSpeedUpPerGem)),
            };
        }

        /// <summary>
        /// Grants all missing ingredients and charges the gem price. Does nothing when nothing is
        /// missing.
        /// </summary>
        public static void FillMissingIngredients(CoreGame game, LootData.Chest[] costs, string decorSlotId)
        {
            var result = GetMissingIngredientsAndRefillCost(game, costs, decorSlotId);
            if (result.missingItems == null || result.missingItems.Length == 0) return;
            // Affordability is checked before any grant, so a failure changes nothing.
            if (!game.IsHaveEnough(result.refillCost))
            {
                SkyDebug.Log($"[SanctuaryAISubControllerExtension].FillMissingIngredients Need: {result.refillCost}");
                throw new UnityException(nameof(ErrorMessages.InsufficientResource));
            }
            foreach (var missingItem in result.missingItems)
            {
                game.GrantLoot(missingItem);
            }
            game.ConsumeCost(result.refillCost);
        }

        /**
        * CraftState Setters
        */
        private static void CraftState_StartCrafting(DecorSlot decorSlot, CraftSlot craftSlot, int craftSlotIndex, DateTimeOffset targetEndAt)
        {
            // NOTE: DecorSlot.SetDecorSlotState(...) should be called once and only once after any of the CraftState_XXX functions are done
            craftSlot.SetCraftState(CRAFT_STATE_CRAFTING);
            // The end time is kept as Unix seconds to match the comparisons in the finish check
            // and the speed-up code.
            craftSlot.SetCraftEndAt(targetEndAt.ToUnixTimeSeconds());
        }
        /// <summary>
        /// The item id is kept so ClaimCraftedItem can still tell what was made.
        /// </summary>
        private static void CraftState_Crafted(DecorSlot decorSlot, CraftSlot craftSlot, int index)
        {
            craftSlot.SetCraftState(CRAFT_STATE_CRAFTED);
            craftSlot.SetCraftEndAt(UnixTimeStampCrafted);
        }

        /// <summary>
        /// Marks a slot as waiting in line: the item id is set, and it has no end time until the
        /// start step assigns one.
        /// </summary>
        private static void CraftState_Queue(DecorSlot decorSlot, CraftSlot craftSlot, int index, CraftItemData craftItemData)
        {
            // NOTE: DecorSlot.SetDecorSlotState(...) should be called once and only once after any of the CraftState_XXX functions are done
            craftSlot.SetCraftItemId(craftItemData.templateId);
            craftSlot.SetCraftEndAt(UnixTimeStampCrafted);
            craftSlot.SetCraftState(CRAFT_STATE_QUEUED);
        }

        /// <summary>
        /// Clears the item, end time and state. The unlock flag is not touched.
        /// </summary>
        private static void CraftState_Empty(DecorSlot decorSlot, CraftSlot craftSlot, int index)
        {
            // NOTE: DecorSlot.SetDecorSlotState(...) should be called once and only once after any of the CraftState_XXX functions are done
            craftSlot.SetCraftItemId(null);
            craftSlot.SetCraftEndAt(UnixTimeStampCrafted);
            craftSlot.SetCraftState(CRAFT_STATE_EMPTY);
        }

        /**
         * We need to manage a client side ultra cache to show the speed up count in the main menu
         * The actual ad watch is authenticated server side, but we don't want to ping the server to
         * sync the ad count everytime we show the main menu, hence we need this local cache 
         */
        public static int GetSanctuaryAdsSpeedUpCount(CoreGame game)
        {
            // Refreshes first so the returned count includes speed-ups regained since the last
            // use.
            RefreshSanctuaryAdsSpeedUpCount(game);
            return GetCachedSanctuaryAdsSpeedUpCount(game);
        }

        /// <summary>
        /// Consumes one ad speed-up; the count never drops below 0.
        /// </summary>
        public static void OnSanctuaryWatchAdToSpeedUp(CoreGame game)
        {
            int count = GetCachedSanctuaryAdsSpeedUpCount(game);
            // Only a full count restarts the cooldown clock from now. Otherwise the stored time is
            // kept, so regain keeps counting from where it was.
            if (count == MAX_SANCTUARY_ADS_SPEED_UP)
            {
                // this is the special case of adding a watch and propagates an advance cooldown
                SetLastUsedSanctuaryAdsSpeedUp(game, ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds());
            }
            int newCount = Mathf.Max(0, count-1);
            SetCachedSanctuaryAdsSpeedUpCount(game, newCount);
        }

        private static int GetCachedSanctuaryAdsSpeedUpCount(CoreGame game)
        {
            // Stored on the cafe entrance decor slot's data store and shared by both makers. It
            // reads as MAX when never written.
            return game.GetDecorSlot(CoreGameSettings.GetSettings().cafeEntranceDecorSlotId).GetDataStoreValue("ADS_SANCTUARY_SPEED_UP_COUNT", MAX_SANCTUARY_ADS_SPEED_UP);
        }
        public static void SetCachedSanctuaryAdsSpeedUpCount(CoreGame game, int count)
        {
            game.GetDecorSlot(CoreGameSettings.GetSettings().cafeEntranceDecorSlotId).SetDataStoreValue("ADS_SANCTUARY_SPEED_UP_COUNT", count);
        }
        private static long GetLastUsedSanctuaryAdsSpeedUp(CoreGame game)
        {
            // Reads 0 when never written, so a lower count with no stored time refills to MAX on
            // the next refresh.
            return game.GetDecorSlot(CoreGameSettings.GetSettings().cafeEntranceDecorSlotId).GetDataStoreValue("ADS_SANCTUARY_SPEED_UP_LAST_AT", 0L);
        }

        private static void SetLastUsedSanctuaryAdsSpeedUp(CoreGame game, long lastUsedAt)
        {
            game.GetDecorSlot(CoreGameSettings.GetSettings().cafeEntranceDecorSlotId).SetDataStoreValue("ADS_SANCTUARY_SPEED_UP_LAST_AT", lastUsedAt);
        }

        /// <summary>
        /// Adds one speed-up for each whole cooldown elapsed since the last-use time, and moves
        /// that time forward by the cooldowns counted so the leftover carries over. For example,
        /// count 3 with the last use 15000 s ago: 15000 / 7200 = 2, so the count becomes 5 and the
        /// last use moves to 600 s ago.
        /// </summary>
        private static void RefreshSanctuaryAdsSpeedUpCount(CoreGame game)
        {
            int count = GetCachedSanctuaryAdsSpeedUpCount(game);
            // A full count skips all work and leaves the stored time alone.
            if (count >= MAX_SANCTUARY_ADS_SPEED_UP) return;
            
            long lastUsedAt = GetLastUsedSanctuaryAdsSpeedUp(game);
            long nowAt      = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            long deltaCDs   = (nowAt - lastUsedAt) / ADS_SPEED_UP_CD_SEC;
            count          += (int)deltaCDs;
            lastUsedAt     += deltaCDs * ADS_SPEED_UP_CD_SEC;
            
            // clamp buggy values
            if (lastUsedAt > nowAt)
            {
                lastUsedAt = nowAt;
            }
            if (count > MAX_SANCTUARY_ADS_SPEED_UP)
            {
                // Caps the count after adding, so a count of 5 plus 3 cooldowns stores 6.
                count = MAX_SANCTUARY_ADS_SPEED_UP;
            }
            
            SetCachedSanctuaryAdsSpeedUpCount(game, count);
            SetLastUsedSanctuaryAdsSpeedUp(game, lastUsedAt);
        }
        
        /// <summary>
        /// Returns the shared cached array for one of the two maker ids, and null for any other id.
        /// </summary>
        public static CraftSlot[] GetCraftSlotsByDecorSlotId(SanctuaryAISubController subController, GameLogicContext context, string decorSlotId)
        {
            var settings = CoreGameSettings.GetSettings();
            if (decorSlotId == settings.sanctuaryMaker1DecorSlotId)
            {
                return GetCandyMakerCraftSlots(subController, context);
            }
            if (decorSlotId == settings.sanctuaryMaker2DecorSlotId)
            {
                return GetChocMakerCraftSlots(subController, context);
            }
            return null;
        }

        /// <summary>
        /// Loaded once from the data store into subController. Later calls return the same array,
        /// so every edit through it is shared until the field is replaced.
        /// </summary>
        public static CraftSlot[] GetCandyMakerCraftSlots(SanctuaryAISubController subController, GameLogicContext context)
        {
            if (subController.candyMakerCraftSlots == null)
            {
                var decorSlot = context.game.GetDecorSlot(CoreGameSettings.GetSettings().sanctuaryMaker1DecorSlotId);
                subController.candyMakerCraftSlots = new CraftSlot[MAX_CRAFT_SLOTS];
                for (int i = 0; i < subController.candyMakerCraftSlots.Length; i++)
                {
                    subController.candyMakerCraftSlots[i] = new CraftSlot();
                    LoadCraftSlot(decorSlot, subController.candyMakerCraftSlots[i], i);
                    // Slot 0 is always made unlocked and saved right away, so each maker has at
                    // least one usable slot.
                    if (i == 0 && !subController.candyMakerCraftSlots[i].isSlotUnlocked)
                    {
                        subController.candyMakerCraftSlots[i].SetIsSlotUnlocked(true);
                        SaveCraftSlot(decorSlot, subController.candyMakerCraftSlots[i], i);
                    }
                }
            }
            return subController.candyMakerCraftSlots;
        }

        public static CraftSlot[] GetChocMakerCraftSlots(SanctuaryAISubController subController, GameLogicContext context)
        {
            if (subController.chocMakerCraftSlots == null)
            {
                var decorSlot = context.game.GetDecorSlot(CoreGameSettings.GetSettings().sanctuaryMaker2DecorSlotId);
                subController.chocMakerCraftSlots = new CraftSlot[MAX_CRAFT_SLOTS];
                for (int i = 0; i < subController.chocMakerCraftSlots.Length; i++)
                {
                    subController.chocMakerCraftSlots[i] = new CraftSlot();
                    LoadCraftSlot(decorSlot, subController.chocMakerCraftSlots[i], i);
                    if (i == 0 && !subController.chocMakerCraftSlots[i].isSlotUnlocked)
                    {
                        subController.chocMakerCraftSlots[i].SetIsSlotUnlocked(true);
                        SaveCraftSlot(decorSlot, subController.chocMakerCraftSlots[i], i);
                    }
                }
            }
            return subController.chocMakerCraftSlots;
        }

        /// <summary>
        /// Missing keys load as a null item, end time -1, empty state and locked. The dirty flag is
        /// cleared so a freshly loaded slot is not written back.
        /// </summary>
        private static void LoadCraftSlot(DecorSlot decorSlot, CraftSlot toLoadInto, int index)
        {
            toLoadInto.SetCraftItemId  ( decorSlot.GetDataStoreValue($"CRAFT_ITEM_ID_{index}", (string)null) );
            toLoadInto.SetCraftEndAt   ( decorSlot.GetDataStoreValue($"CRAFT_END_AT_{index}", -1L) );
            toLoadInto.SetCraftState   ( decorSlot.GetDataStoreValue($"CRAFT_STATE_{index}", CRAFT_STATE_EMPTY) );
            toLoadInto.SetIsSlotUnlocked( decorSlot.GetDataStoreValue($"CRAFT_UNLOCKED_{index}", false));
            toLoadInto.ClearIsDirty();
        }

        /// <summary>
        /// Writes the four keys for one position. Since keys are chosen by index, a compacted array
        /// overwrites each position with its new contents.
        /// </summary>
        private static void SaveCraftSlot(DecorSlot decorSlot, CraftSlot toSave, int index)
        {
            decorSlot.SetDataStoreValue($"CRAFT_ITEM_ID_{index}", toSave.craftItemId);
            decorSlot.SetDataStoreValue($"CRAFT_END_AT_{index}" , toSave.craftEndAt);
            decorSlot.SetDataStoreValue($"CRAFT_STATE_{index}"  , toSave.craftState);
            decorSlot.SetDataStoreValue($"CRAFT_UNLOCKED_{index}", toSave.isSlotUnlocked);
            toSave.ClearIsDirty();
        }

        private static void OpenCandyItemMenuOverlay(GameLogicContext context, SanctuaryAISubController controller)
        {
            // Opens the candy item menu overlay from its asset bundle prefab and binds it to maker
            // 1's decor slot id.
            var prefab = new SkyAssetPrefab(AssetLoadType.Default, "sanctuary/ui/craftitems/prefabs", "CandyItemMenuOverlay");
            var overlay = MonoBehaviourSingleton<UIOverlayController>.instance.CreateOrOpenOverlay<CandyItemMenuOverlay>(prefab);
            overlay.Initialize(context.game, context.view, CoreGameSettings.GetSettings().sanctuaryMaker1DecorSlotId);
        }

        private static void OpenChocItemMenuOverlay(GameLogicContext context, SanctuaryAISubController controller)
        {
            // Opens the chocolate item menu overlay the same way and binds it to maker 2's decor
            // slot id.
            var prefab = new SkyAssetPrefab(AssetLoadType.Default, "sanctuary/ui/craftitems/prefabs", "ChocItemMenuOverlay");
            var overlay = MonoBehaviourSingleton<UIOverlayController>.instance.CreateOrOpenOverlay<ChocItemMenuOverlay>(prefab);
            overlay.Initialize(context.game, context.view, CoreGameSettings.GetSettings().sanctuaryMaker2DecorSlotId);
        }
    }
}
