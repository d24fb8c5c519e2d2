/*
 * Runs the rules of a merge-board event inside a house game: unlock checks, per-tick upkeep,
 * orders, generators, moving and merging board items, bubbles, context-ad charges and cheats.
 * Almost all state lives on game.mergeEventManager (board, orders, queued items, stats, ad data),
 * so these static methods pass the game or context in and change it directly; the exceptions are
 * two scratch dictionaries reused by SortOrders and a cached cheat item list. Each board change
 * raises a Model event for the view, and most changes end in SortOrders, which re-checks every
 * order against the board. The 4-FPS tick first aligns the board with the active event through
 * LocalInitializeToCurEvent, then ticks bubble timers and the long-absence generator refill.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Numeric;
using Miraren.Util;
using Miraren.Util.Config;
using Miraren.View;

namespace Miraren.AdorableGarden.AI
{
    /// <summary>
    /// Holds no instance state; every method works on the game object it is given, plus the static
    /// sorting caches and cheat list declared below.
    /// </summary>
    public static class MergeHouseAISubControllerExt
    {
        // --- Analytics Keys ---
        private const string ANALYTICS_KEY_ENERGY_SPENT = "ENGY_SPENT";
        /// <summary>
        /// Both keys name running totals in mergeEventManager.statsTracker, and a custom analytics
        /// event is logged only when a total moves into a new multiple of 10.
        /// </summary>
        private const string ANALYTICS_KEY_COINS_FROM_ORDER = "ORDER_ECOINS_GAINED";

        /// <summary>
        /// Upper limit on stored order charges once more than one order set is finished;
        /// GetMaxOrderCharges drops it to 5 for one set or fewer and to 0 before any 'T' order is
        /// done.
        /// </summary>
        private const int MAX_ORDER_CHARGES = 7;
        /// <summary>
        /// RefreshOrderChanges turns these three values into the seconds needed per order charge by
        /// interpolating from 180 to 450 by numOrderSets / 7, clamped: 0 sets gives 180 s, 7 or
        /// more gives 450 s.
        /// </summary>
        private const int ORDER_CHARGE_CD_MIN = 180;
        private const int ORDER_CHARGE_CD_MAX = 450;
        // The number of max sets where you can cap. More forces the CD to drop faster
        // and lets the player get more charges faster.
        private const int ORDER_CHARGE_CD_MAX_AT_SET = 7;

        /// <summary>
        /// Seconds a bubble lives: CreateNewItemOnly uses it both as the expiry offset from now and
        /// as the timer length that UpdateBubbleTimers ticks down.
        /// </summary>
        private const int BUBBLE_LIFETIME = 120;

        /// <summary>
        /// Scratch maps for SortOrders, keyed by orderId: the first keeps each order's index before
        /// sorting, the second its completed-item count and statusFlag before re-checking. They are
        /// created on first use, cleared at the start of every call and shared across calls.
        /// </summary>
        private static Dictionary<uint, int> sortOrderPositions;
        private static Dictionary<uint, Tuple<int, int>> sortOrdersOldCompletedItemCount;

        /// <summary>
        /// Context ads allow at most 10 stored charges, regain one charge per 3600 s in
        /// CheckForContextAdsChargesReset, and are only offered for resets or unlocks whose gem
        /// cost is 30 or less.
        /// </summary>
        public const int CONTEXT_ADS_MAX_CHARGES = 10;
        public const int CONTEXT_ADS_CHARGE_TIME = 3600;
        public const int CONTEXT_ADS_MAX_GEMS_VALUE = 30;

        /// <summary>
        /// Called by MAI Controller. Will check if merge is unlocked
        /// </summary>
        /// <param name="game"></param>
        /// <returns></returns>
        public static bool IsMergeUnlocked(BaseGame game)
        {
            // Either of these two config checks turns merge off completely, before any player stat
            // is read.
            if (ConfigUtilExt.IsMonetize2_NoMergeManyRaces() || ConfigUtilExt.IsJune2026_NoMergeManyRaces())
            {
                return false;
            }

            int houseStarCount = game.playerStatsManager.GetPlayerStat<int>(PlayerStat.StarCount);
            int houseLevel = game.playerStatsManager.GetPlayerStat<int>(PlayerStat.HouseLevel);
            // The house-level requirement is 1 by default and drops to 0 under either retention
            // config; it only matters when the star count is exactly 1.
            int requiredHouseLevel = 1;
            if (ConfigUtilExt.IsRetention1_ChallengeEarly())
            {
                requiredHouseLevel = 0;
            }
            else if (ConfigUtilExt.IsRetention1_BigLvls())
            {
                requiredHouseLevel = 0;
            }

            // Example: 2 or more stars unlocks regardless of level; 1 star with house level 0
            // unlocks only when requiredHouseLevel was lowered to 0; 0 stars never unlocks.
            if (houseStarCount >= 2)
            {
                return true;
            }

            if (houseStarCount == 1 && houseLevel >= requiredHouseLevel)
            {
                return true;
            }

            return false;
        }

        #region General Events
        /// <summary>
        /// Called when a new game is started.
        /// </summary>
        /// <param name="subController"></param>
        /// <param name="context"></param>
        public static void FirstUpdate(MergeHouseAISubController subController, LogicContext context)
        {
            // The context must be a HouseLogicContext; the 'as' cast gives null otherwise and the
            // next line would fail on hContext.Game.
            HouseLogicContext hContext = context as HouseLogicContext;
            if (!IsMergeUnlocked(hContext.Game))
            {
                return; // Merge is not unlocked, exit
            }
            if (MergeEventDef.GetActive() == null)
            {
                return;
            }

            // Looks up the event stored on the manager rather than the active one, and stops
            // unless that stored event is defined and still active.
            MergeEventDef eventDef = MergeEventDef.GetById(hContext.Game.mergeEventManager.eventId);
            if (eventDef == null || !eventDef.IsActive())
            {
                return;
            }

            // Does NOT reset merge COMPLETE for Board State
            GenerateOrders(hContext, subController);
            // Orders are generated before the event controller's start hook runs, so the hook
            // already sees the first orders.
            MergeEventController.GetActiveMergeEventController(hContext.Game).OnMergeEventStart(hContext, eventDef);
        }

        public static void OnUpdateFourFPS(MergeHouseAISubController subController, LogicContext context, float deltaTime)
        {
            HouseLogicContext hContext = context as HouseLogicContext;
            // Runs before the unlock check, so the board is realigned with the active event even
            // while merge is locked; isForced false keeps a board whose stored event is still
            // defined.
            LocalInitializeToCurEvent(hContext, subController, false);
            if (!IsMergeUnlocked(hContext.Game))
            {
                return;
            }
            if (MergeEventDef.GetActive() == null)
            {
                return;
            }

            hContext.Game.mergeEventManager.GetEnergy();
            // Bubbles are ticked by the frame delta; the generator refill that follows works from
            // server time instead.
            UpdateBubbleTimers(hContext.Game, hContext.Game.mergeEventManager.board, deltaTime);
            OnUpdateFourFPS_CheckItemCharges(subController, hContext);
        }

        /// <summary>
        /// Refills generators with short cooldowns if the game was not updated for an hour or more.
        /// </summary>
        public static void OnUpdateFourFPS_CheckItemCharges(MergeHouseAISubController subController, HouseLogicContext context)
        {
            // updatedAt is overwritten on every call, so the gap is measured from the previous
            // tick. Ticks a quarter second apart never refill; after the game was closed for 7200
            // s the gap passes 3600 and each generator whose template cooldown is under 3600 s
            // gets full charges and no cooldown. Generators with longer cooldowns are left on
            // their cdUntil.
            long unixNowSeconds = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            long secondsSinceUpdate = unixNowSeconds - context.Game.mergeEventManager.updatedAt;
            context.Game.mergeEventManager.updatedAt = unixNowSeconds;
            if (secondsSinceUpdate < 3600)
            {
                return;
            }

            foreach (MergeItem curItem in context.Game.mergeEventManager.board.GetAll())
            {
                if (curItem is MergeGenItem)
                {
                    MergeGenItem genItem = curItem as MergeGenItem;
                    // Every MergeGenItem is expected to have an MBGenItemTemplate; the 'as' cast
                    // would otherwise give null and template.cdSec would throw.
                    MBGenItemTemplate template = MBItemTemplate.GetById(genItem.templateId) as MBGenItemTemplate;
                    if (template.cdSec < 3600)
                    {
                        genItem.charges = template.charges;
                        genItem.cdUntil = 0;
                    }
                }
            }
        }

        /// <summary>
        /// Called when a new event is started
        /// </summary>
        /// <param name="context"></param>
        /// <param name="controller"></param>
        /// <param name="isForced"></param>
        public static void LocalInitializeToCurEvent(HouseLogicContext context, MergeHouseAISubController controller, bool isForced)
        {
            // curActiveEventId is null when no event is active, so a manager that also holds no
            // event id returns at the next check with nothing to do.
            MergeEventDef curMergeEventDef = MergeEventDef.GetActive();
            string curActiveEventId = curMergeEventDef?.id;

            if (context.Game.mergeEventManager.eventId == curActiveEventId)
            {
                return;
            }

            // Board has initialized an event that is active.
            if (!isForced &&
                !String.IsNullOrEmpty(context.Game.mergeEventManager.eventId) &&
                MergeEventDef.GetById(context.Game.mergeEventManager.eventId) != null)
            {
                // Board has been initialized already
                return;
            }

            // Reset event controller
            string currentEventId = context.Game.mergeEventManager.eventId;
            // The old event's end hook runs only when there is no new event or the event type
            // changes; moving between two events of the same type skips OnMergeEventEnd.
            MergeEventDef oldEventDef = MergeEventDef.GetById(currentEventId);
            if (oldEventDef != null)
            {
                if (curMergeEventDef == null || oldEventDef.eventType != curMergeEventDef.eventType)
                {
                    MergeEventController oldEventController = MergeEventController.GetMergeEventController(oldEventDef.eventType);
                    oldEventController.OnMergeEventEnd(context, oldEventDef);
                }
            }

            if (context.Game.guideManager.completedGuideIds.Contains("ShortMergeIntoTutorial"))
            {
                // Drops this guide id from the completed set on each event switch, so it counts as
                // not completed again.
                context.Game.guideManager.completedGuideIds.Remove("ShortMergeIntoTutorial");
            }

            // Update Merge Model
            context.Game.mergeEventManager.ResetToNewEvent(curActiveEventId);
            // ResetToNewEvent runs first so the new board and the orders below are built on the
            // cleared model; with no active event GenerateStartingBoard returns without setting a
            // board.
            GenerateStartingBoard(context, controller, curMergeEventDef);

            // Generate Orders and Refresh/reset Cluster state
            if (curMergeEventDef != null)
            {
                MergeEventController eventController = MergeEventController.GetMergeEventController(curMergeEventDef.eventType);

                // Update House Logic
                string houseTemplateId = eventController.GetCurHouseTemplateId();

                // The merge-type house is replaced by a new House built from the controller's
                // current template id, before orders are made.
                HouseType mergeHouseType = HouseType.Merge;
                House newHouse = new House(mergeHouseType, houseTemplateId);
                context.Game.SetHouse(mergeHouseType, newHouse);

                // GenerateOrders reads the event id from the manager, so it must follow
                // ResetToNewEvent to pick up the new event.
                GenerateOrders(context, controller);

                eventController.OnMergeEventStart(context, curMergeEventDef);
            }

            // Fires even when the new id is null, carrying both the old and the new event id.
            context.Game.ModelEventMergeEventIdChanged?.Invoke(
                EventsData.EventDataPool.instance.GetModelEventMergeEventIdChangedData(currentEventId, curActiveEventId));
        }

        /// <summary>
        /// Lets the event type's controller build the rows of items, then replaces the whole board
        /// with them; a null event definition leaves the board untouched.
        /// </summary>
        private static void GenerateStartingBoard(HouseLogicContext context, MergeHouseAISubController controller, MergeEventDef mergeEventDef)
        {
            if (mergeEventDef == null)
            {
                return;
            }

            List<MergeItem[]> startingBoard = MergeEventController.GetMergeEventController(mergeEventDef.eventType).GenerateStartingBoard(context, controller);
            context.Game.mergeEventManager.board.SetBoard(startingBoard);
        }

        /// <summary>
        /// Returns 2 only when merge is unlocked and the stored event is defined and active,
        /// otherwise 0.
        /// </summary>
        public static int GetEnergyOnStarUp(BaseGame game)
        {
            if (!IsMergeUnlocked(game))
            {
                return 0;
            }

            MergeEventDef eventDef = MergeEventDef.GetById(game.mergeEventManager.eventId);
            if (eventDef == null || !eventDef.IsActive())
            {
                return 0;
            }
            return 2;
        }

        #endregion // General Events

        // Adds to the current recipe progress (if any)
        public static void OnModelEventMergeItemCreatedOrQueued(HouseLogicContext context, MergeHouseAISubController subController, string itemTemplateId)
        {
            // Both template lookups happen before the event check, so the item id and its series
            // must resolve even when no event is stored.
            MBItemTemplate itemTemplate = MBItemTemplate.GetById(itemTemplateId);
            MBItemSeriesTemplate itemSeries = MBItemSeriesTemplate.GetById(itemTemplate.mbSeriesId);

            MergeEventDef eventDef = MergeEventDef.GetById(context.Game.mergeEventManager.eventId);
            if (eventDef == null)
            {
                return;
            }
            // No order of this event asks for the item's series
            if (MergeEventController.GetMergeEventController(eventDef.eventType).GetOrderDefs().FirstOrDefault((orderDef) =>
            {
                // The call continues only if at least one order definition of the current event
                // type asks for this item's series; otherwise the item generator is not told
                // anything.
                return orderDef.reqSeries == itemTemplate.mbSeriesId;
            }) == null)
            {
                return;
            }

            // Find highest tier 
            string highestTemplateOnBoard = context.Game.mergeEventManager.GetHighestTierItemOnBoardOrQueueFromSeries(itemSeries);

            // Passes the highest tier from this series found on the board or in the queue, which
            // can differ from the item that was just created or queued.
            context.Game.mergeEventManager.orders.orderItemGen.OnItemCreatedOrQueued(highestTemplateOnBoard);
        }

        #region Orders

        /// <summary>
        /// Counts the distinct series of generators the player holds, from static generators on the
        /// board and generator ids in the queue, then picks the regular-order limit from that and
        /// from 'T' completions.
        /// </summary>
        public static int GetMaxRegularOrders(HouseGame game)
        {
            HashSet<string> seriesDescovered = new HashSet<string>();
            // Look at board generators
            MergeBoard boardContext = game.mergeEventManager.board;
            // The board is scanned cell by cell; empty cells and items whose status is not Static
            // are not counted.
            Vector2Int boardSize = boardContext.GetDimensions();
            for (int x = 0; x < boardSize.x; ++x)
            {
                for (int y = 0; y < boardSize.y; ++y)
                {
                    MergeItem item = boardContext.GetBoardItem(x, y);
                    if (item == null || item.status != MergeItemStatus.Static)
                    {
                        continue;
                    }

                    MBItemTemplate curItemTemplte = MBItemTemplate.GetById(item.templateId);
                    if (!(curItemTemplte is MBGenItemTemplate))
                    {
                        continue;
                    }

                    if (!seriesDescovered.Contains(curItemTemplte.mbSeriesId))
                    {
                        seriesDescovered.Add(curItemTemplte.mbSeriesId);
                    }
                }
            }

            // Look at queued generators
            foreach (string curQueuedItemId in game.mergeEventManager.queuedItems)
            {
                // Queued ids have no status, so every queued generator counts.
                MBItemTemplate curItemTemplte = MBItemTemplate.GetById(curQueuedItemId);
                if (!(curItemTemplte is MBGenItemTemplate))
                {
                    continue;
                }
                if (!seriesDescovered.Contains(curItemTemplte.mbSeriesId))
                {
                    seriesDescovered.Add(curItemTemplte.mbSeriesId);
                }
            }

            // Only one order until the first tier milestone order is done
            if (game.mergeEventManager.orders.GetNumOrdersCompleted('T') == 0)
            {
                // Before any 'T' order is completed the limit is 1 whatever generators exist.
                // After that: 0 or 1 series gives 2, and 2 or more gives 4.
                return 1;
            }

            // Generators only gives 2 of the same section
            if (seriesDescovered.Count <= 1)
            {
                return 2;
            }
            return 4; // Determined by numbers per section
        }

        /// <summary>
        /// Fills the regular-order slots for the stored event, then adds special orders, and sorts
        /// and notifies only if anything was added.
        /// </summary>
        private static void GenerateOrders(HouseLogicContext context, MergeHouseAISubController controller)
        {
            MergeEventDef eventDef = MergeEventDef.GetById(context.Game.mergeEventManager.eventId);
            if (eventDef == null)
            {
                return;
            }
            MergeEventController eventController = MergeEventController.GetMergeEventController(eventDef.eventType);
            if (eventController == null)
            {
                return;
            }

            bool didChange = false;
            // The limit is read once before the loop; adding orders does not change it during this
            // call.
            int maxRegularOrders = GetMaxRegularOrders(context.Game);
            while (true)
            {
                int numRegularOrders = context.Game.mergeEventManager.orders.GetMergeOrdersCountWithFilter('!');
                // Since && binds tighter than ||, the loop stops at the limit, or when there are
                // no charges and at least one regular order exists. Example: limit 4, 2 orders, 0
                // charges stops; 0 orders and 0 charges still makes one order. The count filtered
                // by '!' is what this method treats as the regular-order count.
                if (numRegularOrders >= maxRegularOrders || GetOrderCharges(context.Game) <= 0 && numRegularOrders > 0)
                {
                    break;
                }

                // Each new order is appended to the list and its item ids are reported to
                // orderItemGen before the charge rule below is applied.
                MergeOrder newOrder = MergeHouseOrderGenAISubController.GenerateNextOrder(context.Game, eventController);
                context.Game.mergeEventManager.orders.orders.Add(newOrder);
                context.Game.mergeEventManager.orders.orderItemGen.OnOrdererdItems(newOrder.itemIds.ToArray(), 0.85f);
                // The first regular order is free
                if (context.Game.mergeEventManager.orders.GetMergeOrdersCountWithFilter('!') != 1)
                {
                    // No charge is spent when the new order is the only one counted by the '!'
                    // filter, so the first order is free; ConsumeOrderCharge also never goes below
                    // 0.
                    ConsumeOrderCharge(context.Game);
                }
                didChange = true;
            }

            // Special orders are tried on every call, even when no regular order was added, and
            // either kind of change triggers the sort and the update event.
            bool didGenerateSpecial = MergeHouseOrderGenAISubController.GenerateOrdersSpecial(context, controller, eventController);
            didChange |= didGenerateSpecial;
            if (didChange)
            {
                SortOrders(context.Game);
                context.Game.ModelEventMergeOrdersUpdated?.Invoke(
                    EventsData.EventDataPool.instance.GetModelEventMergeOrdersUpdatedData());
            }
        }

        public static void CompleteOrderAndGenerateOrders(HouseLogicContext context, MergeHouseAISubController controller, uint orderId)
        {
            // Completion comes first so that the freed slot and any charges it granted are counted
            // when new orders are generated.
            CompleteOrder(context, controller, orderId);
            GenerateOrders(context, controller);
        }

        /// <summary>
        /// Removes the items of an order from the board and grants its rewards.
        /// Must validate that all items are present before calling this!
        /// </summary>
        /// <param name="context"></param>
        /// <param name="controller"></param>
        /// <param name="orderId"></param>
        public static void CompleteOrder(HouseLogicContext context, MergeHouseAISubController controller, uint orderId)
        {
            // An unknown order id is logged and throws before the board or orders are touched.
            MergeOrder order = context.Game.mergeEventManager.orders.GetMergeOrder(orderId);
            if (order == null)
            {
                global::SkyDebug.Log("[MergeHouseAISubControllerExt].CompleteOrder Order Id not found: " + orderId);
                throw new UnityException("[MergeHouseAISubControllerExt].CompleteOrder could not find order. See Logs for details");
            }

            // Find Item Ids if not found give up
            List<uint> items = ListPool<uint>.Get();
            // FindItems maps each required template to a different static item on the board; if
            // any is missing the method throws before any item is removed.
            List<Tuple<string, Vector2Int>> deletedItems = ListPool<Tuple<string, Vector2Int>>.Get();
            if (!FindItems(context.Game.mergeEventManager.board, order.itemIds, items))
            {
                throw new UnityException("[MergeHouseAISubControllerExt].CompleteOrder failed to find all order items");
            }

            // Remove all items on board
            foreach (uint itemUuid in items)
            {
                // Get Coordinates
                Vector2Int coordinates = context.Game.mergeEventManager.board.GetItemCoordinate(itemUuid);
                // Each matched uuid is turned back into board coordinates, its cell is cleared,
                // the item is unregistered, and its template and position are kept for the
                // completion event.
                MergeItem mergeItem = context.Game.mergeEventManager.board.GetBoardItem(coordinates.x, coordinates.y);

                // Delete from game memory
                context.Game.mergeEventManager.board.SetBoardItem(coordinates.x, coordinates.y, null);
                // Unregistering after clearing the cell removes the item from the board's uuid
                // registry as well as from the grid.
                context.Game.mergeEventManager.board.UnregisterMergeItem(mergeItem);
                deletedItems.Add(Tuple.Create(mergeItem.templateId, coordinates));
                context.Game.ModelEventMergeDeleteItem.Invoke( // Model events don't call logic methods back in this game
                EventsData.EventDataPool.instance.GetModelEventMergeDeleteItemData(
                coordinates.x, coordinates.y, mergeItem));
            }
            ListPool<uint>.Release(items);

            // Grant Chest Rewards
            MergeEventController eventController = MergeEventController.GetMergeEventController(MergeEventDef.GetById(context.Game.mergeEventManager.eventId).eventType);

            // The event controller comes from the stored event id, which must still have a
            // definition here; every reward chest is granted in list order.
            foreach (LootChest loot in order.rewards)
            {
                if (loot.specType == SpecType.Item_Drop_ItemId)
                {
                    MBItemTemplate itemDrop = MBItemTemplate.GetById(loot.dropType);
                    MBItemSeriesTemplate itemSeries = MBItemSeriesTemplate.GetById(itemDrop.mbSeriesId);

                    context.Game.mergeEventManager.GetHighestTierItemOnBoardOrQueueFromSeries(itemSeries);
                }
                context.Game.GrantLoot(loot, Analytics.AnalyticsSource.MergeOrder);
                // Rewards in the event's merge currency add their rounded amount to a running
                // total. Example: total 38 plus 5 gives 43; 43 / 10 = 4 is above 38 / 10 = 3, so
                // the event is logged; 41 plus 5 gives 46 and logs nothing.
                if (loot.specType == eventController.GetMergeCurrency())
                {
                    int currentStep = context.Game.mergeEventManager.statsTracker.GetStat(ANALYTICS_KEY_COINS_FROM_ORDER);
                    context.Game.mergeEventManager.statsTracker.ModStat(ANALYTICS_KEY_COINS_FROM_ORDER, IdleNumUtil.RoundToInt(loot.dropCount));
                    int currentStat = context.Game.mergeEventManager.statsTracker.GetStat(ANALYTICS_KEY_COINS_FROM_ORDER);
                    if ((currentStat / 10) > (currentStep / 10))
                    {
                        SkyAnalyticsSubManager.LogCustomEvent("MergeCurrencyGainedFromOrders",
                            new KeyValuePair<string, object>(ANALYTICS_KEY_COINS_FROM_ORDER, currentStat),
                            new KeyValuePair<string, object>("eventId", context.Game.mergeEventManager.eventId));
                    }
                }
            }

            // Update Orders
            context.Game.mergeEventManager.orders.RemoveMergeOrder(orderId);
            // The first character of orderSymbol chooses the follow-up; an empty or null symbol
            // leaves '\0', which matches none of the branches below.
            char orderChar = '\0';
            if (!string.IsNullOrEmpty(order.orderSymbol) && order.orderSymbol.Length > 0)
            {
                orderChar = order.orderSymbol[0];
            }
            // Basic order
            if (orderChar == 'B')
            {
                // A 'B' order adds a random number of charges drawn from rng.Range(3, 5).
                context.Game.mergeEventManager.orders.orderCharges.IncCharges(context.Game.rng.Range(3, 5));
            }
            // Granting a new order region
            else if (orderChar == 'T')
            {
                // A 'T' order tops charges up to 5: with 2 charges it adds 3, with 5 or more it
                // adds nothing. GetOrderCharges refreshes time-based charges first so the top-up
                // counts them.
                int curCharges = GetOrderCharges(context.Game);
                int extra = 5 - curCharges;
                if (extra > 0)
                {
                    context.Game.mergeEventManager.orders.orderCharges.IncCharges(extra);
                }
            }
            // Order Generator Check
            else if (orderChar == '!')
            {
                // A '!' order deletes every board item of the generator series and of the series
                // it generates; each deletion runs SortOrders and fires its own delete event.
                string generatorSeriesId = eventController.GetSpecialOrderGeneratorSeriesId();
                MBItemSeriesTemplate generatorOrdererSeriesTemplate = eventController.GetSpecialOrderGeneratedSeries();
                MergeBoardDeleteItemsFromSeries(context.Game, MBItemSeriesTemplate.GetById(generatorSeriesId), generatorOrdererSeriesTemplate);
            }
            // The completion count is kept per symbol character, and the 'T' count gates both
            // GetMaxRegularOrders and GetMaxOrderCharges.
            context.Game.mergeEventManager.orders.IncNumOrdersCompleted(orderChar);
            // Sorting runs after removal and before the events, so the completion and update
            // events reflect the new order list.
            SortOrders(context.Game);
            context.Game.ModelEventMergeOrderComplete?.Invoke(  // Model events don't call logic methods back in this game
               EventsData.EventDataPool.instance.GetModelEventMergeOrderCompleteData(
               orderId,
               deletedItems,
               order.rewards));

            context.Game.ModelEventMergeOrdersUpdated?.Invoke( // Model events don't call logic methods back in this game
               EventsData.EventDataPool.instance.GetModelEventMergeOrdersUpdatedData());
            ListPool<Tuple<string, Vector2Int>>.Release(deletedItems);
            Audio.AudioUtil.PlaySound(View.ViewMergeUtil.Audio_MergeOrderSubmit);
        }

        public static bool FindItems(MergeBoard board, List<string> itemIds, List<uint> outputItems)
        {
            // The output is pre-filled with one 0 per requested id, in request order, and slot i
            // receives the uuid matched to itemIds[i].
            outputItems.Clear();
            List<string> templateFindTracker = ListPool<string>.Get();
            templateFindTracker.AddRange(itemIds);
            for (int ii = 0; ii < itemIds.Count; ii++)
            {
                outputItems.Add(0u);
            }

            Vector2Int dims = board.GetDimensions();
            int itemsFound = 0;
            // Cells are scanned column by column (x outer), and both loops stop once every slot
            // has a match, so earlier cells win when a template appears several times.
            for (int x = 0; x < dims.x && itemsFound < outputItems.Count; x++)
            {
                for (int y = 0; y < dims.y && itemsFound < outputItems.Count; y++)
                {
                    MergeItem curItem = board.GetBoardItem(x, y);
                    // Only Static items can satisfy an order; bubbles, jammed and other statuses
                    // are skipped.
                    if (curItem == null || curItem.status != MergeItemStatus.Static)
                    {
                        continue;
                    }

                    int templateIndex = templateFindTracker.IndexOf(curItem.templateId);
                    if (templateIndex >= 0)
                    {
                        int itemFindIndex = templateFindTracker.IndexOf(curItem.templateId);
                        outputItems[itemFindIndex] = curItem.uuid;
                        // Overwriting the matched entry means a duplicate template needs a
                        // separate item. Example: itemIds [A, A, B] with one A and one B on the
                        // board gives [uuidA, 0, uuidB], itemsFound 2, so the method returns false
                        // while the output stays partly filled.
                        templateFindTracker[templateIndex] = "INVALID_ITEM_TEMPLATE_ID";
                        itemsFound++;
                    }
                }
            }
            // Returns true only when every requested id got an item; SortOrders relies on the
            // partial output either way.
            bool allThingsFound = itemsFound >= outputItems.Count;
            ListPool<string>.Release(templateFindTracker);
            return allThingsFound;
        }

        /// <summary>
        /// Sorts orders into completed, partially completed and empty ones and
        /// notifies about changed order details and sorting.
        /// </summary>
        private static void SortOrders(BaseGame game)
        {
            // Both caches are built on first use and emptied each call, so their contents only
            // hold for the duration of one SortOrders run.
            if (sortOrderPositions == null)
            {
                sortOrderPositions = new Dictionary<uint, int>();
            }
            sortOrderPositions.Clear();
            if (sortOrdersOldCompletedItemCount == null)
            {
                sortOrdersOldCompletedItemCount = new Dictionary<uint, Tuple<int, int>>();
            }
            sortOrdersOldCompletedItemCount.Clear();

            List<uint> foundItems = ListPool<uint>.Get();
            List<MergeOrder> completedOrders = ListPool<MergeOrder>.Get();
            List<MergeOrder> partialOrders = ListPool<MergeOrder>.Get();
            List<MergeOrder> emptyOrders = ListPool<MergeOrder>.Get();
            // For each order, its index, previous completed count and statusFlag are recorded,
            // then FindItems and SetItemOrderCompleted recompute which of its items are present.
            for (int ii = 0; ii < game.mergeEventManager.orders.GetMergeOrdersCount(); ii++)
            {
                foundItems.Clear();
                MergeOrder order = game.mergeEventManager.orders.GetMergeOrderByIndex(ii);
                sortOrderPositions.Add(order.orderId, ii);
                int oldCompletedCount = order.CountOrderItemCompleted();
                int oldStatusFlag = order.statusFlag;
                FindItems(game.mergeEventManager.board, order.itemIds, foundItems);
                sortOrdersOldCompletedItemCount.Add(order.orderId, Tuple.Create(oldCompletedCount, oldStatusFlag));
                order.SetItemOrderCompleted(foundItems);
                int newCompletedCount = order.CountOrderItemCompleted();

                List<MergeOrder> targetList;
                // All items present goes to completed, none present to empty, anything else to
                // partial; an order with no item ids has count 0 equal to its item count and lands
                // in completed.
                if (newCompletedCount == order.itemIds.Count)
                {
                    targetList = completedOrders;
                }
                else if (newCompletedCount == 0)
                {
                    targetList = emptyOrders;
                }
                else
                {
                    targetList = partialOrders;
                }

                // Orders that just progressed go to the front
                if (newCompletedCount > oldCompletedCount)
                {
                    // Orders whose count just rose go to the front of their group, so when several
                    // progress at once the one later in the old list ends up first.
                    targetList.Insert(0, order);
                }
                else
                {
                    targetList.Add(order);
                }
            }

            // The list is rebuilt as completed, then partial, then empty orders.
            game.mergeEventManager.orders.orders.Clear();
            game.mergeEventManager.orders.orders.AddRange(completedOrders);
            game.mergeEventManager.orders.orders.AddRange(partialOrders);
            // Special orders go last
            emptyOrders.Sort((order1, order2) =>
            {
                // Among empty orders, those whose symbol starts with '!' get weight 1000 and move
                // behind the rest; the symbol must not be empty here. List.Sort is not stable, so
                // orders of equal weight can change places.
                int weight1 = 1;
                int weight2 = 1;
                if (order1.orderSymbol[0] == '!')
                {
                    weight1 = 1000;
                }
                if (order2.orderSymbol[0] == '!')
                {
                    weight2 = 1000;
                }
                return weight1 - weight2;
            });
            game.mergeEventManager.orders.orders.AddRange(emptyOrders);

            ListPool<uint>.Release(foundItems);
            ListPool<MergeOrder>.Release(completedOrders);
            ListPool<MergeOrder>.Release(partialOrders);
            ListPool<MergeOrder>.Release(emptyOrders);

            bool didSortingChange = false;
            // Second pass: a detail event goes out for each order whose count or statusFlag
            // changed, and one sorting event goes out if any order's index differs from before.
            for (int ii = 0; ii < game.mergeEventManager.orders.GetMergeOrdersCount(); ii++)
            {
                MergeOrder order = game.mergeEventManager.orders.GetMergeOrderByIndex(ii);
                int oldCompletedCount = sortOrdersOldCompletedItemCount[order.orderId].Item1;
                int newCompletedCount = order.CountOrderItemCompleted();
                int oldStatusFlag = sortOrdersOldCompletedItemCount[order.orderId].Item2;
                int newStatusFlag = order.statusFlag;
                if (oldCompletedCount != newCompletedCount || oldStatusFlag != newStatusFlag)
                {
                    game.ModelEventMergeOrderDetailChanged?.Invoke(
                        EventsData.EventDataPool.instance.GetModelEventMergeOrderDetailChangedData(
                        order.orderId, oldCompletedCount, newCompletedCount, oldStatusFlag, newStatusFlag));
                }
                if (sortOrderPositions[order.orderId] != ii)
                {
                    didSortingChange = true;
                }
            }

            if (didSortingChange)
            {
                game.ModelEventMergeOrderSortingChanged?.Invoke(
                    EventsData.EventDataPool.instance.GetModelEventMergeOrderSortingChangedData());
            }
        }

        /// <summary>
        /// Returns 0 until a 'T' order is completed, then 5 while numOrderSets is 1 or less, else
        /// MAX_ORDER_CHARGES (7).
        /// </summary>
        private static int GetMaxOrderCharges(HouseGame game) {
            if (game.mergeEventManager.orders.GetNumOrdersCompleted('T') < 1) {
                return 0;
            }
            
            int value = MAX_ORDER_CHARGES;
            if (game.mergeEventManager.orders.orderSize.numOrderSets <= 1) {
                value = 5;
            }
            return value;
        }

        /// <summary>
        /// Converts time since chargeCdStartAt into charges, moves the start time forward by the
        /// time used, and marks the timer idle with -1 once charges reach the cap.
        /// </summary>
        private static void RefreshOrderChanges(HouseGame game)
        {
            MergeOrders orderData = game.mergeEventManager.orders;
            int maximumOrderCharges = GetMaxOrderCharges(game);

            // When the timer is idle at -1 the difference is about the whole Unix time, which
            // clamps to the cap below and keeps it full.
            long serverTimeDiff = ServerTimeSubManager.serverTimeNow.ToUnixTimeSeconds() - orderData.orderCharges.chargeCdStartAt;
            int numOrderSets = Mathf.Clamp(orderData.orderSize?.numOrderSets ?? 0, 0, ORDER_CHARGE_CD_MAX_AT_SET);
            // Example: numOrderSets 3 gives 180 + 270 × 3 / 7 ≈ 295.7, cast to 295 s per charge; 0
            // sets gives 180 and 7 or more gives 450.
            long weightedAdditionalTime = (long)Mathf.Lerp(ORDER_CHARGE_CD_MIN, ORDER_CHARGE_CD_MAX, (float)numOrderSets / ORDER_CHARGE_CD_MAX_AT_SET);
            // Example: start 1000, now 1700, period 295 gives 2 charges; 1 charge becomes 3 (cap
            // 7) and the start moves to 1590, so the 110 s left over count toward the next charge.
            int numChargesToAdd = (int)(serverTimeDiff / weightedAdditionalTime);
            int oldCharges = orderData.orderCharges.charges;
            // Charges are clamped to 0..cap, so while the cap is 0 (no 'T' done) charges stay 0
            // and the timer is set idle.
            orderData.orderCharges.charges = Math.Clamp(orderData.orderCharges.charges + numChargesToAdd, 0, maximumOrderCharges);
            orderData.orderCharges.chargeCdStartAt += (orderData.orderCharges.charges - oldCharges) * weightedAdditionalTime;
            if (orderData.orderCharges.charges >= maximumOrderCharges)
            {
                orderData.orderCharges.chargeCdStartAt = -1;
            }
        }

        /// <summary>
        /// Reading charges refreshes them first, which also writes the updated count and start time
        /// back into the order data.
        /// </summary>
        private static int GetOrderCharges(HouseGame game)
        {
            RefreshOrderChanges(game);

            return game.mergeEventManager.orders.orderCharges.charges;
        }

        /// <summary>
        /// Spends one charge, floored at 0, after bringing time-based charges up to date.
        /// </summary>
        private static void ConsumeOrderCharge(HouseGame game)
        {
            RefreshOrderChanges(game);
            int maximumOrderCharges = GetMaxOrderCharges(game);
            game.mergeEventManager.orders.orderCharges.charges = Mathf.Max(game.mergeEventManager.orders.orderCharges.charges - 1, 0);
            // The timer starts only when below the cap and idle; if it is already running its
            // start time is kept so earned progress is not lost.
            if (game.mergeEventManager.orders.orderCharges.charges < maximumOrderCharges && game.mergeEventManager.orders.orderCharges.chargeCdStartAt < 0)
            {
                game.mergeEventManager.orders.orderCharges.chargeCdStartAt = ServerTimeSubManager.serverTimeNow.ToUnixTimeSeconds();
            }
        }
        #endregion // Orders

        #region Generators
        /// <summary>
        /// Charges left are returned at once; only at 0 is the cooldown checked, which can restore
        /// a full set when cdUntil has passed.
        /// </summary>
        public static int GetMergeBoardGenItemChargesLeft(BaseGame game, MergeGenItem genItem)
        {
            if (genItem.charges > 0)
            {
                return genItem.charges;
            }
            RefreshMergeBoardGenItemCharges(game, genItem);
            return genItem.charges;
        }

        /// <summary>
        /// Consumes one charge on a given Generator. Will validate if it has any charges first, if they do exist
        /// It will consume the charge.
        /// </summary>
        /// <param name="game"></param>
        /// <param name="genItem"></param>
        public static void DecMergeBoardGenItemCharges(BaseGame game, MergeGenItem genItem)
        {
            // The refresh comes first so a generator whose cooldown just ran out can be used
            // instead of throwing.
            RefreshMergeBoardGenItemCharges(game, genItem);
            if (genItem.charges <= 0)
            {
                throw new UnityException("[MergeHouseAISubControllerExt].DecMergeBoardGenItemCharges insufficient charges");
            }

            // Mods Charges.
            genItem.charges--;
            // Spending the last charge starts the cooldown at now plus the template's cdSec and
            // tells the view, with the generator's board coordinates.
            if (genItem.charges == 0)
            {
                MBGenItemTemplate template = MBItemTemplate.GetById(genItem.templateId) as MBGenItemTemplate;
                genItem.cdUntil = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds() + template.cdSec;
                Vector2Int coords = game.mergeEventManager.board.GetItemCoordinate(genItem.uuid);
                game.ModelEventMergeGenCdRefreshed?.Invoke( // Model events don't call logic methods back in this game
                EventsData.EventDataPool.instance.GetModelEventMergeGenCdRefreshedData(
                coords.x, coords.y, genItem));
            }
        }

        /// <summary>
        /// Does nothing while charges remain. At 0 with a cdUntil set, a cooldown that has run out
        /// resets the generator: cdUntil 5000 resets at server time 5000 or later.
        /// </summary>
        private static void RefreshMergeBoardGenItemCharges(BaseGame game, MergeGenItem genItem)
        {
            ValidateGenItemInput(genItem, "RefreshMergeBoardGenItemCharges");

            if (genItem.charges > 0)
            {
                return;
            }

            // Time is set
            if (genItem.cdUntil != 0)
            {
                if (genItem.cdUntil <= ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds())
                {
                    MergeBoardResetGenCdOnly(game, genItem);
                }
            }
        }

        public static bool IsGenOnCd(BaseGame game, MergeGenItem genItem)
        {
            ValidateGenItemInput(genItem, "IsGenOnCd");

            // Uses a strict greater-than, so at exactly cdUntil the generator counts as off
            // cooldown, matching the <= test in the refresh.
            if (genItem.cdUntil != 0)
            {
                return genItem.cdUntil > ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            }

            return false;
        }

        public static bool IsCanGenResetWithAds(HouseGame game, MergeGenItem item, MergeBoard board)
        {
            ValidateGenItemInput(item, "IsCanGenResetWithAds");

            // Since the gem cost is rounded-up minutes plus 3, the ad option needs at most 27
            // minutes (1620 s) of cooldown left; a cost of 0 also passes, and the ad charges must
            // not be used up.
            if (GetGenResetCost(item) > CONTEXT_ADS_MAX_GEMS_VALUE)// Cost not gem
            {
                return false;
            }

            return DoHaveContextAdCharges(game);
        }

        public static int GetGenResetCost(MergeGenItem item)
        {
            ValidateGenItemInput(item, "GetGenResetCost");

            long unixNowSeconds = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            // A cdUntil of 0 or in the past gives no remaining time and a cost of 0.
            long secondsLeftOnCd = Math.Max(0, item.cdUntil - unixNowSeconds);

            if (secondsLeftOnCd == 0)
            {
                return 0;
            }

            // Cost is minutes of CD + 3
            int minutesLeft = Mathf.CeilToInt(secondsLeftOnCd / 60f);
            // Example: 61 s left is 2 rounded-up minutes and costs 5 gems; 60 s left costs 4.
            return Math.Max(0, minutesLeft) + 3;
        }

        /// <summary>
        /// Resets Generator Cd so they will have new charges.
        /// Does not validate availability nor decrement any currency.
        /// That is done in MergeBoardResetGenCd
        /// </summary>
        /// <param name="game"></param>
        /// <param name="item"></param>
        public static void MergeBoardResetGenCdOnly(BaseGame game, MergeGenItem item)
        {
            ValidateGenItemInput(item, "MergeBoardResetGenCd");

            // Reset Charges
            MBGenItemTemplate template = MBItemTemplate.GetById(item.templateId) as MBGenItemTemplate;
            item.charges = template.charges;
            item.cdUntil = 0;
            Vector2Int coords = game.mergeEventManager.board.GetItemCoordinate(item.uuid);
            game.ModelEventMergeGenCdRefreshed?.Invoke( // Model events don't call logic methods back in this game
                EventsData.EventDataPool.instance.GetModelEventMergeGenCdRefreshedData(
                coords.x, coords.y, item));
        }

        public static void MergeBoardResetGenCd(HouseLogicContext context, MergeGenItem item, SpecType costType)
        {
            ValidateGenItemInput(item, "MergeBoardResetGenCd");

            // The ad path returns at once; the ad charge and the reset happen only inside the
            // callback when the ad state is Finish, and any other state just logs a warning.
            if (costType == SpecType.Reward_Ad)
            {
                context.Ai.WatchAd.Invoke("Merge_ResetGenerator", (state) =>
                {
                    if (state == AdViewState.Finish)
                    {
                        MergeBoardContextAdWatched(context.Game);
                        MergeBoardResetGenCdOnly(context.Game, item);
                        return;
                    }
                    global::SkyDebug.LogWarning("Failed to watch ad");
                });
                return;
            }

            if (costType == SpecType.Resource_Gems)
            {
                // The gem price is worked out from the remaining cooldown at call time and checked
                // before anything is consumed, so a short balance throws with the generator
                // unchanged.
                int gemCost = GetGenResetCost(item);
                LootChest gemChest = new LootChest(costType, new IdleNum((double)gemCost));
                if (!context.Game.IsHaveEnough(gemChest))
                {
                    throw new UnityException("[MergeHouseAISubControllerExt].MergeBoardResetGenCd Insufficient Gems");
                }
                context.Game.ConsumeCost(gemChest, Analytics.AnalyticsSource.MergeGenReset);
            }

            // Reached after gem payment and also directly for any cost type other than Reward_Ad
            // or Resource_Gems.
            MergeBoardResetGenCdOnly(context.Game, item);
        }

        private static void ValidateGenItemInput(MergeGenItem item, string methodName)
        {
            if (item == null)
            {
                global::SkyDebug.LogError("[MergeHouseAISubControllerExt]." + methodName + " Item is null");
                throw new UnityException("[MergeHouseAISubControllerExt]." + methodName + " Item is null");
            }
        }

        /// <summary>
        /// Builds expected counts per item for one spawn set in result, then returns those counts
        /// divided into shares in probabilityResult; the template must be a generator or it throws.
        /// </summary>
        public static Dictionary<string, float> GetDropChances(BaseGame game, string genTemplateId)
        {
            Dictionary<string, float> result = new Dictionary<string, float>();
            Dictionary<string, float> probabilityResult = new Dictionary<string, float>();

            MBGenItemTemplate template = MBItemTemplate.GetById(genTemplateId) as MBGenItemTemplate;
            if (template == null)
                throw new UnityException("[MergeHouseAISubControllerExt].GetNextItemToSpawn Item is null or not a generator");

            if (template.otherItemChances == null)
            {
                // A generator without other item chances always spawns its filler item.
                probabilityResult.Add(template.spawnFillerItemId, 1.0f);
            }
            else
            {
                float totalItems = 0;
                int itemsSpawnedInSet = template.spawnItemsInSet;
                foreach (var curOtherItemChance in template.otherItemChances)
                {
                    float dropCount = GetAverageDropCount(game, curOtherItemChance.dropChances);
                    totalItems += dropCount;
                    result.Add(curOtherItemChance.itemTemplateId, dropCount);
                }

                // Filler makes up the rest of the set. Example: set size 10, item A averaging 2
                // and item B averaging 1.5 gives 6.5 filler, and shares of 0.2, 0.15 and 0.65.
                float numFillerItems = Math.Max(0, itemsSpawnedInSet - totalItems);
                if (numFillerItems > 0)
                {
                    result.Add(template.spawnFillerItemId, numFillerItems);
                }
                // Dividing by the larger of total and set size keeps the shares summing to 1 when
                // the other items' expected count already exceeds the set size, e.g. 12 expected
                // in a set of 10 divides by 12 with no filler.
                totalItems = Math.Max(totalItems, itemsSpawnedInSet);

                // Divide each entry 
                foreach (var key in result.Keys)
                {
                    probabilityResult.Add(key, result[key] / totalItems);
                }
            }

            return probabilityResult;
        }

        private static float GetAverageDropCount(BaseGame game, Vec2Int[] dropChance)
        {
            float count = 0;
            // Each entry is (x = item count, y = weight), and the result is the weighted mean
            // count. Example: [(0, 1), (2, 3)] gives (0 + 6) / 4 = 1.5.
            int weightsSum = dropChance.Sum(entry => entry.y);
            foreach (var entry in dropChance)
            {
                count += (entry.x * entry.y) / (float)weightsSum;
            }
            return count;
        }
        
        private static int GetWeightedDropCount(BaseGame game, Vec2Int[] dropChance)
        {
            int weightsSum = dropChance.Sum(entry => entry.y);

            // Subtracts weights in order until the roll reaches 0 or below. Example with weights
            // [1, 3]: a roll of 0 or 1 returns the first entry's count, rolls 2 to 4 return the
            // second.
            int roll = game.rng.Range(0, weightsSum + 1);
            for (int ii = 0; ii < dropChance.Length; ii++)
            {
                roll -= dropChance[ii].y;
                if (roll <= 0)
                {
                    return dropChance[ii].x;
                }
            }

            // Should never reach this far, but regardless drop nothing if it somehow did
            return 0;
        }

        /// <summary>
        /// Gets the next item to spawn. IMPORTANT: Each time this is called it track updates the spawner loot table
        /// so don't call it more than once for when you actually use it to create an item!
        /// </summary>
        /// <param name="game"></param>
        /// <param name="mergeGenItem"></param>
        /// <returns></returns>
        public static string GetNextItemToSpawn(BaseGame game, MergeGenItem mergeGenItem)
        {
            // A null generator item passes a null id to GetById, and a missing or non-generator
            // template throws.
            MBGenItemTemplate template = MBItemTemplate.GetById(mergeGenItem?.templateId) as MBGenItemTemplate;
            if (template == null)
                throw new UnityException("[MergeHouseAISubControllerExt].GetNextItemToSpawn Item is null or not a generator");

            // Create new item loot table if starting out
            int nextItemWeightId;
            // The loot string is rebuilt when absent or when its last character has already been
            // used; its state lives on the generator item in loots and lootIndex.
            if (string.IsNullOrEmpty(mergeGenItem.loots) ||
                mergeGenItem.lootIndex >= (mergeGenItem.loots.Length - 1))
            {
                List<char> tempItemLoots = new List<char>();
                if (template.otherItemChances != null)
                {
                    // Prepare item list
                    for (int ii = 0; ii < template.otherItemChances.Length; ii++)
                    {
                        MBGenChanceDef curOtherItemChance = template.otherItemChances[ii];
                        // For other-item entry i a weighted count is drawn and that many
                        // characters '1' + i are added, so entry 0 is '1', entry 1 is '2', and so
                        // on.
                        int dropCount = GetWeightedDropCount(game, curOtherItemChance.dropChances);
                        for (int jj = 0; jj < dropCount; jj++)
                        {
                            tempItemLoots.Add((char)(ii + 49)); // 1 = '1'
                        }

                    }
                }

                // Add Filler items
                while (tempItemLoots.Count < template.spawnItemsInSet)
                {
                    // '0' filler characters pad the list up to spawnItemsInSet; if drawn items
                    // already reach that size no filler is added.
                    tempItemLoots.Add('0');
                }

                // Shuffle item loot table 
                tempItemLoots = ArrayUtil.ShuffleList(tempItemLoots, game.rng);
                // The shuffled characters become the new loot string, and the index is set to -1
                // so the pre-increment below reads position 0 first.
                mergeGenItem.loots = new string(tempItemLoots.ToArray());
                mergeGenItem.lootIndex = -1;
            }

            // Example: set size 5, entry 0 drawing 2 and entry 1 drawing 1 gives "11200"; after a
            // shuffle to "01021" the first call reads '0' and returns filler, the second reads '1'
            // and returns entry 0.
            nextItemWeightId = mergeGenItem.loots[++mergeGenItem.lootIndex] - 48; // 48 = '0'

            // Use "0" as filler/junk
            if (nextItemWeightId == 0 ||
                template.otherItemChances == null ||
                template.otherItemChances.Length == 0)
            {
                return template.spawnFillerItemId;
            }

            // The character value minus 1 indexes back into otherItemChances, the reverse of the
            // '1' + i encoding above.
            return template.otherItemChances[Mathf.Clamp(nextItemWeightId - 1, 0, template.otherItemChances.Length)].itemTemplateId;
        }
        #endregion // Generators

        #region Board Item Creation
        public static MergeItem CreateNewItemOnly(BaseGame game, string itemId, MergeItemStatus status)
        {
            // Creates and registers an item without putting it on the grid; callers place it with
            // SetBoardItem.
            MBItemTemplate template = MBItemTemplate.GetById(itemId);
            MergeItem mergeItem = null;
            // A generator template is checked first, so a generator created with Bubble status
            // becomes a MergeGenItem with full charges, not a MergeBubbleItem.
            if (template is MBGenItemTemplate)
            {
                MBGenItemTemplate genTemplate = template as MBGenItemTemplate;
                mergeItem = new MergeGenItem()
                {
                    uuid = ++game.mergeEventManager.itemUUID,
                    templateId = itemId,
                    status = status,
                    charges = genTemplate.charges,
                    cdUntil = 0,
                };
            }
            else if (status == MergeItemStatus.Bubble)
            {
                // A bubble's timer runs BUBBLE_LIFETIME seconds from now.
                long expireTimeUtc = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds() + BUBBLE_LIFETIME;
                mergeItem = new MergeBubbleItem()
                {
                    uuid = ++game.mergeEventManager.itemUUID,
                    templateId = itemId,
                    idleTimer = IdleTimer.Create(expireTimeUtc, BUBBLE_LIFETIME),
                    status = status,
                };
            }
            else
            {
                // Each branch takes the next id by pre-incrementing itemUUID, and
                // FindFirstMergableItems uses uuid 0 as its "none found" value.
                mergeItem = new MergeItem()
                {
                    uuid = ++game.mergeEventManager.itemUUID,
                    templateId = itemId,
                    status = status,
                };
            }

            game.mergeEventManager.board.RegisterMergeItem(mergeItem);

            // Set as seen
            if (MergeItemStatusExtensions.IsDraggable(status))
            {
                // Only items created with a draggable status are marked as seen.
                game.mergeEventManager.SetAsSeen(itemId);
            }

            return mergeItem;
        }

        public static MergeItem MergeBoardCreateItem(BaseGame game, string itemId, MergeSpawnContextBoard spawnContext, MergeItemStatus status = MergeItemStatus.Static, bool doAutoSelect = true)
        {
            MergeItem mergeItem = CreateNewItemOnly(game, itemId, status);
            // The new item is written to toBoardPos without checking whether that cell is
            // occupied, then the create event carries the spawn context and the auto-select flag.
            game.mergeEventManager.board.SetBoardItem(spawnContext.toBoardPos.x, spawnContext.toBoardPos.y, mergeItem);
            game.ModelEventMergeCreateItem.Invoke( // Model events don't call logic methods back in this game
            EventsData.EventDataPool.instance.GetModelEventMergeCreateItemData(mergeItem, spawnContext, doAutoSelect));

            return mergeItem;
        }

        public static string GetNextItemInSeries(string itemId)
        {
            MBItemSeriesTemplate itemSeries = MBItemSeriesTemplate.GetById(MBItemTemplate.GetById(itemId).mbSeriesId);
            // Index of the item within its series; the next entry is the next tier.
            int i = Array.IndexOf(itemSeries.mbItemIds, itemId);

            // The last tier has no successor and throws.
            if (i == itemSeries.mbItemIds.Length - 1)
                throw new UnityException("[MergeHouseAISubController].GetNextItemInSeries Out of Range: " + i + " ItemId: " + itemId);

            return itemSeries.mbItemIds[i + 1];
        }

        public static bool IsMergable(MergeItem item1, MergeItem item2)
        {
            // The template ids must match; the remaining checks then reject unknown templates or
            // series, evolve items, last-tier items, null items and statuses that cannot merge.
            if (item1?.templateId != item2?.templateId)
            {
                return false; // item is not same
            }

            MBItemTemplate template = MBItemTemplate.GetById(item1?.templateId);
            if (template == null)
            {
                return false;
            }

            MBItemSeriesTemplate itemSeries = MBItemSeriesTemplate.GetById(template.mbSeriesId);
            if (itemSeries == null)
            {
                return false;
            }

            if (template is MBEvolveItemTemplate)
            {
                return false;
            }

            // An item at the top of its series cannot merge, because GetNextItemInSeries would
            // have nothing to create.
            if (Array.IndexOf(itemSeries.mbItemIds, item1?.templateId) == itemSeries.mbItemIds.Length - 1)
            {
                return false; // last item in series 
            }

            if (item1 == null || item2 == null) // If items do not exist
            {
                return false;
            }
            if (!item1.status.IsMergable() || !item2.status.IsMergable()) // If !(them not on move queue && not occupied)
            {
                return false;
            }

            return true; // all checks passed
        }

        public static (uint, uint) FindFirstMergableItems(BaseGame game)
        {
            // Tests every ordered pair of items, so both (a, b) and (b, a) can be recorded; this
            // is quadratic in the number of items.
            var items = game.mergeEventManager.board.GetAll();

            List<(MergeItem, MergeItem)> allMergablePairs = ListPool<(MergeItem, MergeItem)>.Get();
            // Find first full merge available if any
            foreach (var item in items)
            {
                // Relies on enum order: Jammed and every status after it are left out.
                if (item.status >= MergeItemStatus.Jammed)
                    continue;
                foreach (var item2 in items)
                {
                    if (item.uuid == item2.uuid || item2.status >= MergeItemStatus.Jammed)
                    {
                        continue;
                    }

                    // if both are crossedBelts ignore since you can't do much, only do if one is not cross belt
                    if ((item.status != MergeItemStatus.CrossedBelt || item2.status != MergeItemStatus.CrossedBelt) &&
                        IsMergable(item, item2))
                    {
                        // A pair where both items are CrossedBelt is skipped, so at least one item
                        // of every recorded pair is not CrossedBelt.
                        allMergablePairs.Add((item, item2));
                    }
                }
            }

            (uint, uint) firstToMerge = (0, 0);
            // Pick rule: the first pair whose first item is a generator wins at once; otherwise
            // the last pair that involves a CrossedBelt item, or else the first pair found.
            // Example: pairs [plain, belt, plain] return the belt pair.
            foreach (var curMergablePairs in allMergablePairs)
            {
                var curOutput = (curMergablePairs.Item1.uuid, curMergablePairs.Item2.uuid);
                if (curMergablePairs.Item1 is MergeGenItem)
                {
                    firstToMerge = curOutput;
                    break;
                }
                if (firstToMerge.Item1 == 0 ||
                    curMergablePairs.Item1.status == MergeItemStatus.CrossedBelt ||
                    curMergablePairs.Item2.status == MergeItemStatus.CrossedBelt)
                {
                    firstToMerge = curOutput;
                }
            }

            ListPool<(MergeItem, MergeItem)>.Release(allMergablePairs);
            return firstToMerge; // (0, 0) if not found
        }

        public static void MergeBoardMoveItem(BaseGame game, int fromX, int fromY, int toX, int toY)
        {
            // A move needs an initialised board, an item at the source and an empty target; an
            // occupied target throws, since merges and swaps have their own methods.
            if (!game.mergeEventManager.board.IsInit())
                throw new UnityException("[MergeHouseAISubControllerExt].MergeBoardMergeItems Board not initialized");

            MergeItem curItemOnMove = game.mergeEventManager.board.GetBoardItem(fromX, fromY);
            MergeItem itemWillBeReplacedOrMerged = game.mergeEventManager.board.GetBoardItem(toX, toY);
            if (curItemOnMove == null)
            {
                global::SkyDebug.Log("[MergeHouseAISubController].MergeBoardMoveItem No Item At: " + fromX + ", " + fromY);
                throw new UnityException("[MergeHouseAISubController].MergeBoardMoveItem No Item At Coordinate, see logs for details");
            }
            if (itemWillBeReplacedOrMerged != null)
            {
                global::SkyDebug.Log("[MergeHouseAISubController].MergeBoardMoveItem Item At target : " + toX + ", " + toY);
                throw new UnityException("[MergeHouseAISubController].MergeBoardMoveItem item already exist, use Merge or Swap, see logs for details");
            }
            // The source is cleared before the target is set, then one move event describes the
            // change.
            game.mergeEventManager.board.SetBoardItem(fromX, fromY, null);
            game.mergeEventManager.board.SetBoardItem(toX, toY, curItemOnMove);

            game.ModelEventMergeMoveItem?.Invoke( // Model events don't call logic methods back in this game
                EventsData.EventDataPool.instance.GetModelEventMergeMoveItemData(fromX, fromY, toX, toY, curItemOnMove));
        }

        /// <summary>
        /// Deletes every item whose template belongs to any of the given series, one cell at a
        /// time; each deletion also runs SortOrders and fires a delete event.
        /// </summary>
        public static void MergeBoardDeleteItemsFromSeries(BaseGame game, params MBItemSeriesTemplate[] serieses)
        {
            if (!game.mergeEventManager.board.IsInit())
                throw new UnityException("[MergeHouseAISubControllerExt].MergeBoardDeleteItem Board not initialized");

            Vector2Int boardSize = game.mergeEventManager.board.GetDimensions();
            for (int x = 0; x < boardSize.x; x++)
            {
                for (int y = 0; y < boardSize.y; y++)
                {
                    MergeItem mergeItem = game.mergeEventManager.board.GetBoardItem(x, y);
                    if (mergeItem != null &&
                        serieses.FirstOrDefault((curSeries) => { return curSeries.mbItemIds.Contains(mergeItem.templateId); }) != null)
                    {
                        MergeBoardDeleteItem(game, x, y);
                    }
                }
            }
        }

        /// <summary>
        /// Removes the item at a cell from the grid and the uuid registry, then re-sorts orders;
        /// the optional context string is passed on in the delete event.
        /// </summary>
        public static void MergeBoardDeleteItem(BaseGame game, int x, int y, string context = null)
        {
            if (!game.mergeEventManager.board.IsInit())
                throw new UnityException("[MergeHouseAISubControllerExt].MergeBoardDeleteItem Board not initialized");
            MergeItem curItem = game.mergeEventManager.board.GetBoardItem(x, y);
            if (curItem == null)
            {
                global::SkyDebug.Log("[MergeHouseAISubController].MergeBoardDeleteItem No Item At: " + x + ", " + y);
                throw new UnityException("[MergeHouseAISubController].MergeBoardDeleteItem No Item At Coordinate, see logs for details");
            }

            game.mergeEventManager.board.SetBoardItem(x, y, null);
            game.mergeEventManager.board.UnregisterMergeItem(curItem);
            // Sorting runs before the delete event, so listeners already see the updated order
            // progress.
            SortOrders(game);

            game.ModelEventMergeDeleteItem?.Invoke( // Model events don't call logic methods back in this game
            EventsData.EventDataPool.instance.GetModelEventMergeDeleteItemData(x, y, curItem, context));
        }

        public static void MergeBoardSpawnCurrencyItem(BaseGame game, MergeSpawnContextBoard spawnContext)
        {
            // Does nothing when there is no active event controller or it has no currency item id;
            // otherwise places a Static currency item with auto-select off.
            MBItemTemplate currencyTemplate = GetCurrentCurrencyItemTemplate(game);
            if (currencyTemplate != null)
            {
                // Spawning a new auto-selected energy can conflict with other UI interactions
                MergeBoardCreateItem(game, currencyTemplate.templateId, spawnContext, doAutoSelect: false);
            }
        }

        /// <summary>
        /// Swaps two occupied cells whose items cannot merge, then sends one move event per item so
        /// the view can move both.
        /// </summary>
        public static void MergeBoardSwapItems(BaseGame game, int fromX, int fromY, int toX, int toY)
        {
            if (!game.mergeEventManager.board.IsInit())
                throw new UnityException("[MergeHouseAISubControllerExt].MergeBoardMergeItems Board not initialized");
            MergeItem curItemOnMove = game.mergeEventManager.board.GetBoardItem(fromX, fromY);
            MergeItem itemWillBeReplacedOrMerged = game.mergeEventManager.board.GetBoardItem(toX, toY);
            if (curItemOnMove == null)
            {
                global::SkyDebug.Log("[MergeHouseAISubController].MergeBoardSwap No Item At: " + fromX + ", " + fromY);
                throw new UnityException("[MergeHouseAISubController].MergeBoardSwap No Item At Coordinate, see logs for details");
            }
            if (itemWillBeReplacedOrMerged == null)
            {
                global::SkyDebug.Log("[MergeHouseAISubController].MergeBoardSwap Item At target : " + toX + ", " + toY);
                throw new UnityException("[MergeHouseAISubController].MergeBoardSwap item does not exist, use Move, see logs for details");
            }
            // Items that could merge throw here; callers must use MergeBoardMergeItems for them.
            if (IsMergable(curItemOnMove, itemWillBeReplacedOrMerged))
            {
                global::SkyDebug.Log($"[MergeHouseAISubController].MergeBoardSwap Items are mergable: ({fromX}, {fromY}) & ({toX}, {toY}) id: {curItemOnMove.templateId}");
                throw new UnityException("[MergeHouseAISubController].MergeBoardSwap Items are mergable, see logs for details");
            }

            game.mergeEventManager.board.SetBoardItem(fromX, fromY, itemWillBeReplacedOrMerged);
            game.mergeEventManager.board.SetBoardItem(toX, toY, curItemOnMove);
            game.ModelEventMergeMoveItem?.Invoke( // Model events don't call logic methods back in this game
                EventsData.EventDataPool.instance.GetModelEventMergeMoveItemData(fromX, fromY, toX, toY, curItemOnMove));
            game.ModelEventMergeMoveItem?.Invoke( // Model events don't call logic methods back in this game
                EventsData.EventDataPool.instance.GetModelEventMergeMoveItemData(toX, toY, fromX, fromY, itemWillBeReplacedOrMerged));
        }

        public static void MergeBoardMergeItems(BaseGame game, int fromX, int fromY, int toX, int toY)
        {
            if (!game.mergeEventManager.board.IsInit())
                throw new UnityException("[MergeHouseAISubControllerExt].MergeBoardMergeItems Board not initialized");
            MergeItem curItemOnMove = game.mergeEventManager.board.GetBoardItem(fromX, fromY);
            MergeItem itemWillBeReplacedOrMerged = game.mergeEventManager.board.GetBoardItem(toX, toY);
            if (curItemOnMove == null)
            {
                global::SkyDebug.Log("[MergeHouseAISubController].MergeBoardSwap No Item At: " + fromX + ", " + fromY);
                throw new UnityException("[MergeHouseAISubController].MergeBoardMergeItems No Item At Coordinate, see logs for details");
            }
            if (itemWillBeReplacedOrMerged == null)
            {
                global::SkyDebug.Log("[MergeHouseAISubController].MergeBoardSwap Item At target : " + toX + ", " + toY);
                throw new UnityException("[MergeHouseAISubController].MergeBoardMergeItems item does not exist, use Move, see logs for details");
            }

            // The target's status is saved before it is deleted, because the belt unlock below
            // depends on it.
            MergeItemStatus originalTargetStatus = itemWillBeReplacedOrMerged.status;
            if (!IsMergable(curItemOnMove, itemWillBeReplacedOrMerged))
            {
                global::SkyDebug.Log($"[MergeHouseAISubController].MergeBoardSwap Items are bot mergable: ({fromX}, {fromY}) & ({toX}, {toY}) id: {curItemOnMove.templateId} id2: {itemWillBeReplacedOrMerged.templateId}");
                throw new UnityException("[MergeHouseAISubController].MergeBoardMergeItems Items are not mergable, see logs for details");
            }

            // Prep items to be deleted and merged, and item for creation
            MBItemTemplate curItemTemplate = MBItemTemplate.GetById(itemWillBeReplacedOrMerged.templateId);
            // The template and next-tier id are read before deletion; the template is used at the
            // end for the merge sound.
            string itemIdToCreate = GetNextItemInSeries(itemWillBeReplacedOrMerged.templateId);

            // Delete Merged items
            MergeBoardDeleteItem(game, fromX, fromY);
            // Both items are deleted, each running SortOrders, then the next-tier item is created
            // as Static at the target cell.
            MergeBoardDeleteItem(game, toX, toY);

            // Determines when this check happens, currently create item, then it might make a bubble
            bool isCreatingBubble = MergeHouseBubbleAISubController.IsOnMergeCreateBubble(game, itemIdToCreate);
            // Create new item
            MergeSpawnContextBoard spawnContext = new MergeSpawnContextBoard(toX, toY);
            // The bubble decision is taken from the id of the new item before it is created.
            MergeBoardCreateItem(game, itemIdToCreate, spawnContext, doAutoSelect: true);
            MBItemSeriesTemplate itemSeries = MBItemSeriesTemplate.GetById(MBItemTemplate.GetById(itemIdToCreate).mbSeriesId);

            if(itemSeries?.IsFinalItem(itemIdToCreate) ?? false) 
            {
                Audio.AudioUtil.PlaySound(View.ViewMergeUtil.Audio_MergeFinalTier);
            }
            // The merge is counted for bubble tracking before any bubble spawn below is counted.
            game.mergeEventManager.bubbles.OnMergeItem();

            // Spawn Bubble if it was just created
            if (isCreatingBubble)
            {
                // The bubble is a second copy of the new item, placed at the vacant cell nearest
                // the merge and given Bubble status.
                var newBubbleBoardPos = game.mergeEventManager.board.FindClosestVacantLoc(game, new Vector2Int(toX, toY));
                spawnContext = new MergeSpawnContextBoardToBoard(new Vector2Int(toX, toY), newBubbleBoardPos);
                MergeBoardCreateItem(game, itemIdToCreate, spawnContext, MergeItemStatus.Bubble, doAutoSelect: false);
                game.mergeEventManager.bubbles.OnSpawnBubble();

                Audio.AudioUtil.PlaySound(View.ViewMergeUtil.Audio_BubbleSpawn);
            }

            // Make nearby jammed items usable
            if (originalTargetStatus == MergeItemStatus.CrossedBelt)
            {
                // Merging onto a CrossedBelt target unlocks jammed items in the four cells next to
                // it.
                MergeBoardUnlockNearbyItems(game, toX, toY);
            }

            SortOrders(game);

            // Play audio based on merge that was made
            if (curItemTemplate != null)
            {
                Audio.AudioUtil.PlaySound(View.ViewMergeUtil.GetAudioMergeName(itemSeries?.GetItemIndex(curItemTemplate.templateId) ?? 0));
            }

            // The moved item has already been deleted, but its object still holds the status it
            // had at merge time.
            if (curItemOnMove.status == MergeItemStatus.CrossedBelt)
            {
                Audio.AudioUtil.PlaySound(View.ViewMergeUtil.Audio_MergeTileBreak);
            }
        }

        /// <summary>
        /// Unlocks item and returns true if it was locked
        /// </summary>
        /// <param name="game"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        private static bool MergeBoardUnlockItem(BaseGame game, int x, int y)
        {
            // Only Jammed items change; a missing item or any other status returns false.
            MergeItem item = game.mergeEventManager.board.GetBoardItem(x, y);
            if (item == null)
            {
                return false;
            }
            if (item.status != MergeItemStatus.Jammed)
            {
                return false;
            }
            MBItemTemplate itemTemplate = MBItemTemplate.GetById(item.templateId);

            MergeItemStatus prevStatus = item.status;
            // Evolve items become Static and unlock their own jammed neighbours in turn; other
            // items become CrossedBelt and still need a merge to become Static. Each unlocked item
            // stops being Jammed, so the chain cannot return to it.
            if (itemTemplate is MBEvolveItemTemplate)
            {
                item.status = MergeItemStatus.Static;
                MergeBoardUnlockNearbyItems(game, x, y); // chest evo unlocks n neighbors
            }
            else
            {
                item.status = MergeItemStatus.CrossedBelt;
            }
            game.ModelEventMergeItemStatusChanged?.Invoke( // Model events don't call logic methods back in this game
                EventsData.EventDataPool.instance.GetModelEventMergeItemStatusChangedData(x, y, item.uuid, prevStatus, item.status));
            return true;
        }

        /// <summary>
        /// Tries the four orthogonal neighbours and plays the break sound once if any of them
        /// unlocked; chained unlocks from evolve items can play it again.
        /// </summary>
        private static void MergeBoardUnlockNearbyItems(BaseGame game, int x, int y)
        {
            int unlockedItems = 0;
            if (MergeBoardUnlockItem(game, x - 1, y))
            {
                unlockedItems++;
            }
            if (MergeBoardUnlockItem(game, x + 1, y))
            {
                unlockedItems++;
            }
            if (MergeBoardUnlockItem(game, x, y - 1))
            {
                unlockedItems++;
            }
            if (MergeBoardUnlockItem(game, x, y + 1))
            {
                unlockedItems++;
            }

            if (unlockedItems > 0)
            {
                Audio.AudioUtil.PlaySound(View.ViewMergeUtil.Audio_MergeTileBreak);
            }
        }

        public static void MergeBoardUseSpawner(BaseGame game, int x, int y)
        {
            if (!game.mergeEventManager.board.IsInit())
                throw new UnityException("[MergeHouseAISubControllerExt].MergeBoardUseSpawner Board not initialized");

            // Checks run in this order: item exists, is a generator, has charges (this may reset
            // an expired cooldown), a free cell exists, energy is left; every failure throws
            // before anything changes.
            MergeItem curItem = game.mergeEventManager.board.GetBoardItem(x, y);
            if (curItem == null)
            {
                global::SkyDebug.Log("[MergeHouseAISubController].MergeBoardUseSpawner No Item At : " + x + ", " + y);
                throw new UnityException("[MergeHouseAISubController].MergeBoardUseSpawner item does not exist, see logs for details");
            }
            if (!(curItem is MergeGenItem))
            {
                global::SkyDebug.Log("[MergeHouseAISubController].MergeBoardUseSpawner item at : " + x + ", " + y + " is not a spawner: " + curItem.templateId);
                throw new UnityException("[MergeHouseAISubController].MergeBoardUseSpawner item is not spawner, see logs for details");
            }
            MBGenItemTemplate curItemTemplate = MBItemTemplate.GetById(curItem.templateId) as MBGenItemTemplate;

            bool isCostEnergy = curItemTemplate.isCostEnergy;
            MergeGenItem genItem = curItem as MergeGenItem;
            if (GetMergeBoardGenItemChargesLeft(game, genItem) <= 0)
            {
                throw new UnityException( "[MergeHouseAISubController].MergeBoardUseSpawner Spawner on CD");
            }

            Vector2Int freeBoardLocToSpawnNewItem = game.mergeEventManager.board.FindClosestVacantLoc(game, new Vector2Int(x, y));

            // FindClosestVacantLoc signals a full board with a negative coordinate.
            if (freeBoardLocToSpawnNewItem.x < 0 || freeBoardLocToSpawnNewItem.y < 0)
            {
                throw new UnityException("[MergeHouseAISubController].MergeBoardUseSpawner Board is full!");
            }

            if (isCostEnergy)
            {
                if (game.mergeEventManager.GetEnergy() <= 0)
                {
                    throw new UnityException("[MergeHouseAISubController].MergeBoardUseSpawner No Energy Left");
                }
                // One energy is spent per use. The analytics event fires when the running total
                // moves into a new ten, e.g. 29 to 30 logs totalEnergyUsed 3.
                game.mergeEventManager.ModifyEnergy(-1);
                int spentBeforeDivision = game.mergeEventManager.statsTracker.GetStat(ANALYTICS_KEY_ENERGY_SPENT);
                game.mergeEventManager.statsTracker.ModStat(ANALYTICS_KEY_ENERGY_SPENT, 1);
                int spentAfterDivision = game.mergeEventManager.statsTracker.GetStat(ANALYTICS_KEY_ENERGY_SPENT);
                int uniqueOldStep = spentBeforeDivision / 10;
                int uniqueNewStep = spentAfterDivision / 10;
                if (uniqueNewStep > uniqueOldStep)
                {
                    SkyAnalyticsSubManager.LogCustomEvent("MergeEnergySpent",
                        new KeyValuePair<string, object>("eventId", game.mergeEventManager.eventId),
                        new KeyValuePair<string, object>("totalEnergyUsed", uniqueNewStep));
                }
            }

            // Called exactly once per use, since each call advances the generator's stored loot
            // sequence.
            string itemToSpawn = GetNextItemToSpawn(game, genItem);
            MergeItem itemOnBoard = CreateNewItemOnly(game, itemToSpawn, MergeItemStatus.Static);
            game.mergeEventManager.board.SetBoardItem(freeBoardLocToSpawnNewItem.x, freeBoardLocToSpawnNewItem.y, itemOnBoard);
            // Consume Charge
            DecMergeBoardGenItemCharges(game, genItem);

            // The item is placed and the charge spent before the spawn event, which carries a
            // board-to-board context from the generator cell to the new cell.
            MergeSpawnContextBoardToBoard spawnContext = new MergeSpawnContextBoardToBoard(new Vector2Int(x, y), freeBoardLocToSpawnNewItem);
            game.ModelEventMergeSpawnItem?.Invoke( // Model events don't call logic methods back in this game
                EventsData.EventDataPool.instance.GetModelEventMergeSpawnItemData(itemOnBoard, spawnContext));

            Audio.AudioUtil.PlaySound(View.ViewMergeUtil.Audio_MergeSpawn);

            // Destroy Item if used up
            if (genItem.charges <= 0 && curItemTemplate.isConsumed)
            {
                // A consumable generator whose last charge was just spent is removed; its cooldown
                // was already started by DecMergeBoardGenItemCharges.
                MergeBoardDeleteItem(game, x, y);
                Audio.AudioUtil.PlaySound(View.ViewMergeUtil.Audio_MergeSpawnerBreak);
            }

            // The final sort picks up the newly spawned item for order progress.
            SortOrders(game);
        }

        public static void MergeBoardUseLootItem(BaseGame game, int x, int y)
        {
            if (!game.mergeEventManager.board.IsInit())
                throw new UnityException("[MergeHouseAISubControllerExt].MergeBoardUseLootItem Board not initialized");

            // Works only on items whose template is an MBLootItemTemplate: the template's drop is
            // granted, then the item is removed from grid and registry. Unlike
            // MergeBoardDeleteItem, no order sort runs here.
            MergeItem mergeVanityItem = game.mergeEventManager.board.GetBoardItem(x, y);

            if (mergeVanityItem == null)
            {
                global::SkyDebug.Log("[MergeHouseAISubController].MergeBoardUseLootItem No Item At : " + x + ", " + y);
                throw new UnityException("[MergeHouseAISubController].MergeBoardUseLootItem item does not exist, see logs for details");
            }
            MBItemTemplate curItemTemplate = MBItemTemplate.GetById(mergeVanityItem.templateId);
            if (curItemTemplate == null)
            {
                global::SkyDebug.Log("[MergeHouseAISubController].MergeBoardUseLootItem Item template Not found " + mergeVanityItem.templateId);
                throw new UnityException("[MergeHouseAISubController].MergeBoardUseLootItem item template not found, see logs for details");
            }
            if (!(curItemTemplate is MBLootItemTemplate))
            {
                global::SkyDebug.Log("[MergeHouseAISubController].MergeBoardUseLootItem is not MBLootItemTemplate " + curItemTemplate.templateId);
                throw new UnityException("[MergeHouseAISubController].MergeBoardUseLootItem is not MBLootItem, see logs for details");
            }
            MBLootItemTemplate mbLootTemplate = curItemTemplate as MBLootItemTemplate;
            LootChest LootDrop = mbLootTemplate.drop;

            game.GrantLoot(LootDrop, Analytics.AnalyticsSource.MergeVanity);
            game.mergeEventManager.board.SetBoardItem(x, y, null);
            game.mergeEventManager.board.UnregisterMergeItem(mergeVanityItem);
            // The delete event goes out before the loot-gain event for the same cell.
            game.ModelEventMergeDeleteItem.Invoke( // Model events don't call logic methods back in this game
                EventsData.EventDataPool.instance.GetModelEventMergeDeleteItemData(x, y, mergeVanityItem));
            game.ModelEventMergeBoardLootGain.Invoke(
            EventsData.EventDataPool.instance.GetModelEventMergeBoardLootGainData(x, y, LootDrop));
        }

        public static void TestSpawnEvolveItem(HouseGame game)
        {
            // Spawns this fixed evolve template at the vacant cell nearest (0, 0).
            MergeSpawnContextBoard spawnContext = new MergeSpawnContextBoard(game.mergeEventManager.board.FindClosestVacantLoc(game, new Vector2Int(0, 0)));
            MergeBoardCreateItem(game, "MBEvolveItemMagicGenChest_00Template", spawnContext, doAutoSelect: true);
        }

        #region ITEM EVOLVE
        public static int GetItemEvolveCost(BaseGame game, MergeItem item)
        {
            if (item == null)
            {
                global::SkyDebug.Log("[MergeHouseAISubController].GetItemEvolveCost Null item : ");
                throw new UnityException("[MergeHouseAISubController].GetItemEvolveCost item does not exist, see logs for details");
            }

            // The 'as' cast folds "not found" and "not an evolve template" into a single null, so
            // the first null check handles both.
            MBEvolveItemTemplate itemEvo = MBItemTemplate.GetById(item.templateId) as MBEvolveItemTemplate;
            if (itemEvo == null)
            {
                global::SkyDebug.Log("[MergeHouseAISubController].GetItemEvolveCost Item template Not found " + item.templateId);
                throw new UnityException("[MergeHouseAISubController].GetItemEvolveCost item template not found, see logs for details");
            }
            if (itemEvo == null)
            {
                global::SkyDebug.Log("[MergeHouseAISubController].GetItemEvolveCost Item Template is not MBEvolveItemTemplate " + item.templateId);
                throw new UnityException("[MergeHouseAISubController].GetItemEvolveCost is not evolve template, see logs for details");
            }
            MBItemSeriesTemplate template = MBItemSeriesTemplate.GetById(itemEvo.mbSeriesId);

            // An evolve item already at the last tier of its series has no next tier to price and
            // throws.
            int curTierInSeries = Array.IndexOf(template.mbItemIds, itemEvo.templateId);
            if (curTierInSeries >= (template.mbItemIds.Length - 1))
            {
                global::SkyDebug.Log("[MergeHouseAISubController].GetItemEvolveCost Item at max evo" + item.templateId);
                throw new UnityException("[MergeHouseAISubController].GetItemEvolveCost is at max evo, see logs for details");
            }

            // The price depends on how many times this series has been evolved, read from the
            // manager.
            int evolveUseTimes = game.mergeEventManager.GetEvoSeriesUseTimes(template.templateId);
            return itemEvo.GetEvolveGemCost(evolveUseTimes);
        }

        public static void MergeBoardConsumeCostToEvolveItem(BaseGame game, int x, int y)
        {
            if (!game.mergeEventManager.board.IsInit())
                throw new UnityException("[MergeHouseAISubControllerExt].GetItemEvolveCost Board not initialized");

            MergeItem curItem = game.mergeEventManager.board.GetBoardItem(x, y);
            if (curItem == null)
            {
                global::SkyDebug.Log("[MergeHouseAISubController].GetItemEvolveCost No Item At : " + x + ", " + y);
                throw new UnityException("[MergeHouseAISubController].GetItemEvolveCost item does not exist, see logs for details");
            }
            MBEvolveItemTemplate itemEvo = MBItemTemplate.GetById(curItem.templateId) as MBEvolveItemTemplate;
            if (itemEvo == null)
            {
                global::SkyDebug.Log("[MergeHouseAISubController].GetItemEvolveCost Item template Not found " + curItem.templateId);
                throw new UnityException("[MergeHouseAISubController].GetItemEvolveCost item template not found, see logs for details");
            }
            if (itemEvo == null)
            {
                global::SkyDebug.Log("[MergeHouseAISubController].GetItemEvolveCost Item Template is not MBEvolveItemTemplate " + curItem.templateId);
                throw new UnityException("[MergeHouseAISubController].GetItemEvolveCost is not evolve template, see logs for details");
            }
            MBItemSeriesTemplate template = MBItemSeriesTemplate.GetById(itemEvo.mbSeriesId);

            int curTierInSeries = Array.IndexOf(template.mbItemIds, itemEvo.templateId);
            // Next Item out of range
            if (curTierInSeries >= (template.mbItemIds.Length - 1))
            {
                global::SkyDebug.Log("[MergeHouseAISubController].GetItemEvolveCost Item at max evo" + curItem.templateId);
                throw new UnityException("[MergeHouseAISubController].GetItemEvolveCost is at max evo, see logs for details");
            }

            // GetItemEvolveCost repeats the same checks and supplies the gem price; a short
            // balance throws before any gems are spent.
            LootChest gemCost = LootChest.ChestGems(GetItemEvolveCost(game, curItem));
            if (!game.IsHaveEnough(gemCost))
            {
                global::SkyDebug.Log("[MergeHouseAISubController].GetItemEvolveCost Insufficient Cost" + curItem.templateId);
                throw new UnityException("[MergeHouseAISubController].GetItemEvolveCost insufficient Cost, see logs for details");
            }
            game.ConsumeCost(gemCost, Analytics.AnalyticsSource.MergeEvoChest);

            // The item is replaced in place by the next tier, then the series use count goes up so
            // the next evolve is priced from the new count.
            MergeBoardDeleteItem(game, x, y);
            MergeSpawnContextBoard spawnContext = new MergeSpawnContextBoard(new Vector2Int(x, y));
            MergeBoardCreateItem(game, template.mbItemIds[curTierInSeries + 1], spawnContext, doAutoSelect: true);

            game.mergeEventManager.IncEvoSeriesUseTimes(template.templateId);

            Audio.AudioUtil.PlaySound(View.ViewMergeUtil.Audio_MergeChestUnlock);
        }
        #endregion // ITEM EVOLVE

        /// <summary>
        /// Adds the first item in the queue to the board
        /// </summary>
        /// <param name="game"></param>
        /// <param name="fromScreenPos"></param>
        /// <exception cref="UnityException"></exception>
        public static void QueuePopFirstItemToCreateOnBoard(BaseGame game, Vector2 fromScreenPos)
        {
            // An empty queue throws before the board is searched.
            if (game.mergeEventManager.queuedItems.Count <= 0)
            {
                throw new UnityException("[MergeHouseAISubControllerExt].QueuePopFirstItemToCreateOnBoard No Queued Items");
            }

            // create new item
            Vector2Int boardDim = game.mergeEventManager.board.GetDimensions();
            // The nearest free cell to the board centre is found using integer halves, e.g. a 7 ×
            // 9 board searches from (3, 4), and the queue is popped only after that.
            Vector2Int freeBoardLocToSpawnAt = game.mergeEventManager.board.FindClosestVacantLoc(game, new Vector2Int(boardDim.x / 2, boardDim.y / 2));
            string itemId = game.mergeEventManager.QueuePopFirstItem();
            MergeSpawnContextScreenToBoard spawnContext = new MergeSpawnContextScreenToBoard(fromScreenPos, freeBoardLocToSpawnAt);
            MergeBoardCreateItem(game, itemId, spawnContext, doAutoSelect: true);

            Audio.AudioUtil.PlaySound(View.ViewMergeUtil.Audio_MergeSpawn);
        }
        #endregion // Board Item Creation

        #region Item Deletion
        public static bool IsItemDeletable(MergeItem item)
        {
            // True only for a non-null, draggable item whose template exists and has isCanDel set;
            // a missing template gives null, which is not equal to true.
            return item != null &&
                // Must be draggable
                item.status.IsDraggable() &&
                // Must have a template
                MBItemTemplate.GetById(item?.templateId)?.isCanDel == true; // make sure ?.isCanDel == true!!
        }

        /// <summary>
        /// A null item yields an empty chest; otherwise the template's sell value is paid in
        /// Resource_Currency.
        /// </summary>
        public static LootChest GetSellItemLoot(MergeItem item)
        {
            if (item == null)
            {
                return new LootChest();
            }

            MBItemTemplate template = MBItemTemplate.GetById(item.templateId);
            IdleNum sellValue = new IdleNum(template.GetSellValue());
            return new LootChest(SpecType.Resource_Currency, sellValue);
        }

        /// <summary>
        /// Returns null for a null item or an item whose template is not a loot template, else that
        /// template's drop.
        /// </summary>
        public static LootChest GetConsumableItemLoot(MergeItem item)
        {
            if (item == null)
            {
                return null;
            }
            MBLootItemTemplate lootTemplate = MBItemTemplate.GetById(item.templateId) as MBLootItemTemplate;
            if (lootTemplate == null)
            {
                return null;
            }

            return lootTemplate.drop;
        }

        /// <summary>
        /// Deletes an item from the merge board and grants loot
        /// 
        /// Throws an error if any invalid input.
        /// </summary>
        /// <param name="game"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public static void MergeBoardSellItem(BaseGame game, int x, int y)
        {
            if (!game.mergeEventManager.board.IsInit())
                throw new UnityException("[MergeHouseAISubControllerExt].MergeBoardSellItem Board not initialized");
            MergeItem curItem = game.mergeEventManager.board.GetBoardItem(x, y);
            if (curItem == null)
            {
                global::SkyDebug.Log("[MergeHouseAISubController].MergeBoardSellItem No Item At: " + x + ", " + y);
                throw new UnityException("[MergeHouseAISubController].MergeBoardSellItem No Item At Coordinate, see logs for details");
            }

            // The item is deleted first, which runs SortOrders once; the sell price is still read
            // from the removed item object, and orders are sorted again after the loot is granted.
            MergeBoardDeleteItem(game, x, y);

            LootChest sellValueLoot = GetSellItemLoot(curItem);
            game.GrantLoot(sellValueLoot, Analytics.AnalyticsSource.MergeSpawnerSell);
            SortOrders(game);

            game.ModelEventMergeBoardLootGain.Invoke(
            EventsData.EventDataPool.instance.GetModelEventMergeBoardLootGainData(x, y, sellValueLoot));
        }
        #endregion // Item Deletion

        #region Bubbles
        public static bool IsCanBubbleUnlockWithAds(HouseGame game, MergeItem item, MergeBoard board)
        {
            ValidateBubbleItem(item, "IsCanBubbleUnlockWithAds");

            // Ads are offered only when the unlock price is 30 gems or less and an ad charge is
            // left.
            if (GetBubbleUnlockCost(game, item, board) > CONTEXT_ADS_MAX_GEMS_VALUE) // Cost not gem
            {
                return false;
            }

            return DoHaveContextAdCharges(game);
        }

        public static int GetBubbleUnlockCost(HouseGame game, MergeItem item, MergeBoard board)
        {
            ValidateBubbleItem(item, "GetBubbleUnlockCost");
            // The template's bubbleCost is used, raised to at least 1, so a cost of 0 or below
            // becomes 1.
            int result = MBItemTemplate.GetById(item.templateId).bubbleCost;
            if (result <= 0)
            {
                result = 1;
            }
            return result;
        }

        /// <summary>
        /// Assumes item validation has already been done
        /// </summary>
        /// <param name="game"></param>
        /// <param name="x"></param>
        /// <param name="y"></param>
        public static void MergeBoardBubbleUnlockOnly(HouseGame game, int x, int y)
        {
            // Re-validates the cell, then replaces the bubble with a Static item of the same
            // template at the same cell.
            MergeItem item = game.mergeEventManager.board.GetBoardItem(x, y);
            ValidateBubbleItem(item, "MergeBoardBubbleUnlock");

            MergeBoardDeleteItem(game, x, y);
            MergeBoardCreateItem(game, item.templateId, new MergeSpawnContextBoard(x, y));
            Audio.AudioUtil.PlaySound(View.ViewMergeUtil.Audio_BubbleBreak);

            SortOrders(game);
        }

        public static void MergeBoardBubbleUnlock(HouseLogicContext context, int x, int y, SpecType costType)
        {
            HouseGame game = context.Game;
            MergeItem item = context.Game.mergeEventManager.board.GetBoardItem(x, y);
            ValidateBubbleItem(item, "MergeBoardBubbleUnlock");

            // The ad path returns right away; the ad charge and the unlock happen only when the
            // callback reports Finish, and the cell is validated again at that time.
            if (costType == SpecType.Reward_Ad)
            {
                context.Ai.WatchAd.Invoke("Merge_UnlockBubble", (state) =>
                {
                    if (state == AdViewState.Finish)
                    {
                        MergeBoardContextAdWatched(context.Game);
                        MergeBoardBubbleUnlockOnly(game, x, y);
                    }
                    else
                    {
                        return;
                    }
                });
            }
            else if (costType == SpecType.Resource_Gems)
            {
                // Gems are checked and consumed before the unlock; any cost type other than ad or
                // gems throws.
                int gemCost = GetBubbleUnlockCost(context.Game, item, context.Game.mergeEventManager.board);
                LootChest gemChest = LootChest.ChestGems(gemCost);
                if (!game.IsHaveEnough(gemChest))
                {
                    throw new UnityException("[MergeHouseAISubControllerExt].MergeBoardBubbleUnlock Insufficient Gems: " + gemCost);
                }
                game.ConsumeCost(gemChest, Analytics.AnalyticsSource.MergeBubbleDrop);

                MergeBoardBubbleUnlockOnly(game, x, y);
            }
            else
            {
                throw new UnityException("[MergeHouseAISubControllerExt].MergeBoardBubbleUnlock Unsupported costType: " + costType);
            }
        }

        /// <summary>
        /// Expires a bubble and spawns energy in place of it.  
        /// </summary>
        public static void MergeBoardExpireBubble(BaseGame game, uint bubbleUuid)
        {
            // A missing manager or board ends the call silently, but a uuid that is not a valid
            // bubble throws.
            if (game.mergeEventManager == null || game.mergeEventManager.board == null)
            {
                return;
            }
            
            MergeItem itemOnBoard = game.mergeEventManager.board.GetBoardItemByUuid(bubbleUuid);
            ValidateBubbleItem(itemOnBoard, "MergeBoardExpireBubble");

            Vector2Int bubbleXY = game.mergeEventManager.board.GetItemCoordinate(bubbleUuid);
            // The bubble is deleted and a currency item is spawned in its cell, if the event has a
            // currency item.
            MergeBoardDeleteItem(game, bubbleXY.x, bubbleXY.y);

            MergeSpawnContextBoard spawnCtx = new MergeSpawnContextBoard(bubbleXY);
            MergeBoardSpawnCurrencyItem(game, spawnCtx);

            Audio.AudioUtil.PlaySound(View.ViewMergeUtil.Audio_BubbleBreak);
        }

        public static MBItemTemplate GetCurrentCurrencyItemTemplate(BaseGame game)
        {
            // Returns null when there is no active controller or it defines no currency item id.
            MergeEventController controller = MergeEventController.GetActiveMergeEventController(game);
            if (controller == null)
            {
                return null;
            }
            string currencyTemplateId = controller.GetCurrencyItemTemplateId();
            if (currencyTemplateId == null)
            {
                return null;
            }
            return MBItemTemplate.GetById(currencyTemplateId);
        }

        private static void ValidateBubbleItem(MergeItem item, string methodName)
        {
            // A valid bubble must be non-null, have Bubble status and be a MergeBubbleItem; a
            // generator created with Bubble status fails the last check.
            if (item == null)
            {
                global::SkyDebug.Log("[MergeHouseAISubController]." + methodName + " Item is null");
                throw new UnityException("[MergeHouseAISubController]." + methodName + " Item is null");
            }

            if (item.status != MergeItemStatus.Bubble)
            {
                global::SkyDebug.Log("[MergeHouseAISubController]." + methodName + " Item has no bubble status");
                throw new UnityException("[MergeHouseAISubController]." + methodName + " Item has no bubble status");
            }

            if (!(item is MergeBubbleItem))
            {
                global::SkyDebug.Log("[MergeHouseAISubController]." + methodName + " Item is not a MergeBubbleItem");
                throw new UnityException("[MergeHouseAISubController]." + methodName + " Item is not a MergeBubbleItem");
            }
        }

        public static void TestSpawnBubble(HouseGame game)
        {
            MergeEventDef mergeEventDef = MergeEventDef.GetActive();
            MergeEventController controller = MergeEventController.GetActiveMergeEventController(game);
            // Spawns every item of the first order as a bubble at the free cell nearest (0, 0).
            MergeOrder firstOrder = game.mergeEventManager.orders.orders.FirstOrDefault();
            foreach (var curTemplateId in firstOrder.itemIds)
            {
                MergeSpawnContextBoard spawnContext = new MergeSpawnContextBoard(game.mergeEventManager.board.FindClosestVacantLoc(game, new Vector2Int(0, 0)));
                MergeBoardCreateItem(game, curTemplateId, spawnContext, MergeItemStatus.Bubble, doAutoSelect: true);
            }
        }
    
        private static void UpdateBubbleTimers(HouseGame game, MergeBoard board, float deltaTime)
        {
            // Expired uuids are collected first and expired after the scan, because expiring
            // deletes items and spawns new ones on the board.
            List <uint> bubblesToExpire = new List<uint>();

            foreach (MergeItem curItem in board.GetAll())
            {
                if (curItem.status == MergeItemStatus.Bubble)
                {
                    MergeBubbleItem curBubbleItem = curItem as MergeBubbleItem;
                    if (curBubbleItem != null)
                    {
                        // Legacy save fallback: old saves without idleTimer
                        if (curBubbleItem.idleTimer == null)
                        {
                            // A bubble with no timer expires on the next tick.
                            bubblesToExpire.Add(curItem.uuid);
                            continue;
                        }

                        // Bubble-status items that are not MergeBubbleItem are skipped; the others
                        // count down by the frame delta.
                        curBubbleItem.idleTimer.TickDown(deltaTime);

                        if (curBubbleItem.idleTimer.GetSecLeft() <= 0)
                        {
                            bubblesToExpire.Add(curItem.uuid);
                        }
                    }
                }
            }

            // Handle All the expirations outside of the loop.
            foreach (uint curBubbleUuid in bubblesToExpire)
            {
                // Each expiry turns the bubble into a currency item and plays the break sound.
                MergeBoardExpireBubble(game, curBubbleUuid);
            }
        }
        #endregion // Bubbles

        #region Context Ads
        /// <summary>
        /// Spends one ad charge, clamped at 0, and leaves the regeneration time as it is.
        /// </summary>
        public static void MergeBoardContextAdWatched(HouseGame game)
        {
            MergeContextAdViewData data = game?.mergeEventManager?.contextAdViewData;
            if (data == null)
            {
                return;
            }

            ChangeContextAdCharges(data, -1);
        }

        /// <summary>
        /// Charges are brought up to date before the check, so waiting long enough makes ads
        /// available again.
        /// </summary>
        public static bool DoHaveContextAdCharges(HouseGame game)
        {
            MergeContextAdViewData data = game?.mergeEventManager?.contextAdViewData;
            if (data == null)
            {
                return false;
            }

            CheckForContextAdsChargesReset(data);
            return data.charges > 0;
        }

        private static void CheckForContextAdsChargesReset(MergeContextAdViewData data)
        {
            // A lastChargeUsedAt of 0 means first use: the clock starts now and charges are filled
            // to the maximum.
            if (data.lastChargeUsedAt == 0)
            {
                // Initialize First Time
                data.lastChargeUsedAt = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
                ChangeContextAdCharges(data, CONTEXT_ADS_MAX_CHARGES);
                return;
            }

            // Check off of timer if enough time has passed
            long curTime = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            long timeDif = curTime - data.lastChargeUsedAt;
            // Example: 9000 s since the last mark adds 2 charges and moves the mark to now − 1800,
            // keeping the unused 1800 s. The mark also advances when charges are already full, so
            // no time is banked above the cap of 10.
            int chargesToAdd = (int)(timeDif / CONTEXT_ADS_CHARGE_TIME);
            if (chargesToAdd <= 0)
            {
                return;
            }

            ChangeContextAdCharges(data, chargesToAdd);
            long leftOverCdTime = timeDif % CONTEXT_ADS_CHARGE_TIME;
            data.lastChargeUsedAt = curTime - leftOverCdTime;
        }

        private static void ChangeContextAdCharges(MergeContextAdViewData data, int delta)
        {
            // Every change is clamped to 0..CONTEXT_ADS_MAX_CHARGES.
            data.charges = Math.Clamp(data.charges + delta, 0, CONTEXT_ADS_MAX_CHARGES);
        }
        #endregion // Context Ads

        #region Cheats
        /// <summary>
        /// Built once for the event stored at first use and returned unchanged by later calls.
        /// </summary>
        private static List<string> CheatPossibleItemIds;

        /// <summary>
        /// Collects the series ids to walk: energy, gems, the currency item's series, the chest
        /// series, each generator series, and the filler and other-drop series of each generator's
        /// first tier.
        /// </summary>
        private static List<string> CheatGetPossibleItemIds(HouseGame game)
        {
            if (CheatPossibleItemIds == null)
            {
                // Item Ids
                MergeEventController controller = MergeEventController.GetMergeEventController(MergeEventDef.GetById(game.mergeEventManager.eventId).eventType);
                List<string> series = new List<string> {
                    "MBItemSeriesEnergyTemplate",
                    "MBItemSeriesGemsTemplate",
                    MBItemTemplate.GetById(controller.GetCurrencyItemTemplateId()).mbSeriesId,
                    controller.GetMBItemChestSeriesId(),
                };

                foreach (string curGenSeriesId in controller.GetMBItemGeneratorSeriesIds())
                {
                    series.Add(curGenSeriesId);
                    MBItemSeriesTemplate curGeneratorSeries = MBItemSeriesTemplate.GetById(curGenSeriesId);
                    if (curGeneratorSeries.mbItemIds != null && curGeneratorSeries.mbItemIds.Length > 0)
                    {
                        MBGenItemTemplate firstItem = MBItemTemplate.GetById(curGeneratorSeries.mbItemIds[0]) as MBGenItemTemplate;
                        string fillerSeriesId = MBItemTemplate.GetById(firstItem.spawnFillerItemId).mbSeriesId;
                        series.Add(fillerSeriesId);

                        foreach (var curOtherDrop in firstItem.otherItemChances)
                        {
                            fillerSeriesId = MBItemTemplate.GetById(curOtherDrop.itemTemplateId).mbSeriesId;
                            series.Add(fillerSeriesId);
                        }
                    }
                }
                CheatPossibleItemIds = new List<string>();
                HashSet<string> seriesTrack = new HashSet<string>();

                // The series list grows while it is walked, and the loop re-reads Count, so series
                // reached through any generator tier are also expanded; seriesTrack skips repeats,
                // which lets the loop finish.
                for (int ii = 0; ii < series.Count; ii++)
                {
                    string curSeriesId = series[ii];
                    if (seriesTrack.Contains(curSeriesId))
                    {
                        continue;
                    }
                    seriesTrack.Add(curSeriesId);

                    MBItemSeriesTemplate curSeries = MBItemSeriesTemplate.GetById(curSeriesId);
                    // Item ids are appended series by series in tier order, so moving the index by
                    // one steps a tier and crosses into the next series at the ends.
                    foreach (var curSeriesItemId in curSeries.mbItemIds)
                    {
                        CheatPossibleItemIds.Add(curSeriesItemId);
                        MBItemTemplate curItem = MBItemTemplate.GetById(curSeriesItemId);
                        if (curItem is MBGenItemTemplate)
                        {
                            MBGenItemTemplate curItemAsGen = curItem as MBGenItemTemplate;
                            string fillerSeriesId = MBItemTemplate.GetById(curItemAsGen.spawnFillerItemId).mbSeriesId;
                            series.Add(fillerSeriesId);

                            foreach (var curOtherDrop in curItemAsGen.otherItemChances)
                            {
                                fillerSeriesId = MBItemTemplate.GetById(curOtherDrop.itemTemplateId).mbSeriesId;
                                series.Add(fillerSeriesId);
                            }
                        }
                    }
                }
            }
            return CheatPossibleItemIds;
        }

        public static void CheatSelectedItemLvlChange(HouseGame game, bool doGrow)
        {
            // Don't Cheat if there is no selected item
            UIMergeEventView mergeEventView = global::MetaManager.instance.view.GetSubView<OverlaySubView>()?.GetOpenedOverlay<UIMergeEventView>();
            // Needs the open merge overlay with a selected item; selection id 0 means none and the
            // call does nothing.
            UIMergeBoardView boardController = mergeEventView?.boardView;
            if (boardController == null || boardController.SelectedItem == 0)
            {
                return;
            }

            MergeItem item = boardController.Board.GetBoardItemByUuid(boardController.SelectedItem);
            if (item == null)
            {
                return;
            }

            MBItemTemplate template = MBItemTemplate.GetById(item.templateId);
            if (template == null)
            {
                return;
            }

            List<string> templateIds = CheatGetPossibleItemIds(game);
            int curTemplateIndex = templateIds.IndexOf(template.templateId);

            if (curTemplateIndex == -1)
            {
                return;
            }

            // The index wraps: growing from the last entry gives 0 through the modulo, and
            // shrinking from 0 gives the last entry.
            curTemplateIndex = curTemplateIndex + (doGrow ? 1 : -1);
            if (curTemplateIndex < 0)
            {
                curTemplateIndex = templateIds.Count - 1;
            }
            else
            {
                curTemplateIndex = curTemplateIndex % templateIds.Count;
            }

            string nextTemplate = templateIds[curTemplateIndex];
            Vector2Int placementXY = boardController.Board.GetItemCoordinate(boardController.SelectedItem);
            // The selected item is replaced in the same cell by the new template with Static
            // status and auto-select on.
            MergeBoardDeleteItem(game, placementXY.x, placementXY.y);
            MergeBoardCreateItem(game, nextTemplate, new MergeSpawnContextBoard(placementXY), doAutoSelect: true);
        }

        /// <summary>
        /// Adds and removes sets of orders.
        /// this increases the charges but does not wipe any tiers.
        /// </summary>
        /// <param name="game"></param>
        /// <param name="doGrow"></param>
        public static void CheatSetsCompletedChange(HouseGame game, bool doGrow)
        {
            // Only numOrderSets changes; the charge cap and charge period read it the next time
            // charges are refreshed.
            MergeOrderSizeData orderSize = game.mergeEventManager?.orders?.orderSize;
            if (orderSize == null)
                return;

            int numSetsFinished = orderSize.numOrderSets;
            // The count never goes below 0: shrinking at 0 returns without a change.
            if (numSetsFinished == 0 && !doGrow)
                return;

            orderSize.numOrderSets = numSetsFinished + (doGrow ? 1 : -1);
            Debug.Log($"[CheatSetsCompletedChange] Set sets to: {orderSize.numOrderSets}");
        }
        #endregion Cheats
    }
}
