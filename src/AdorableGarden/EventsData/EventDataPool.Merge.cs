/*
 * Builds the payload objects for merge-board events. Each method asks the class's generic Get<T>()
 * for an instance of one event-data type, writes each argument into the matching field and returns
 * that same instance. The methods share no state with one another beyond whatever Get<T>() keeps,
 * and none of them validates its arguments. Items, contexts and collections therefore reach
 * listeners exactly as the caller passed them, including nulls. A caller fills the whole payload
 * in one call instead of setting fields on the result afterwards.
 */
using System;
using System.Collections.Generic;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    public partial class EventDataPool
    {
        /// <summary>
        /// The item, the spawn context and the auto-select flag are stored without inspection, so a
        /// null item or context is carried into the payload unchanged.
        /// </summary>
        public ModelEventMergeCreateItemData GetModelEventMergeCreateItemData(MergeItem item, MergeSpawnContext spawnContext, bool doAutoSelect)
        {
            ModelEventMergeCreateItemData data = Get<ModelEventMergeCreateItemData>();
            data.item = item;
            data.spawnContext = spawnContext;
            data.doAutoSelect = doAutoSelect;
            return data;
        }

        /// <summary>
        /// The spawn context is the board-to-board kind, unlike the general one taken above, so
        /// only that kind of context can be recorded here.
        /// </summary>
        public ModelEventMergeSpawnItemData GetModelEventMergeSpawnItemData(MergeItem spawnedItem, MergeSpawnContextBoardToBoard spawnContext)
        {
            ModelEventMergeSpawnItemData data = Get<ModelEventMergeSpawnItemData>();
            data.spawnedItem = spawnedItem;
            data.spawnContext = spawnContext;
            return data;
        }

        /// <summary>
        /// The context parameter defaults to null, so a caller that omits it gets a null context
        /// field, not an empty string. The x and y values are stored without any bounds check
        /// against the board.
        /// </summary>
        public ModelEventMergeDeleteItemData GetModelEventMergeDeleteItemData(int x, int y, MergeItem item, string context = null)
        {
            ModelEventMergeDeleteItemData data = Get<ModelEventMergeDeleteItemData>();
            data.x = x;
            data.y = y;
            data.item = item;
            data.context = context;
            return data;
        }

        /// <summary>
        /// Both cells are stored independently and are not compared, so a move whose from and to
        /// cells are the same still produces a filled payload.
        /// </summary>
        public ModelEventMergeMoveItemData GetModelEventMergeMoveItemData(int fromX, int fromY, int toX, int toY, MergeItem item)
        {
            ModelEventMergeMoveItemData data = Get<ModelEventMergeMoveItemData>();
            data.fromX = fromX;
            data.fromY = fromY;
            data.toX = toX;
            data.toY = toY;
            data.item = item;
            return data;
        }

        /// <summary>
        /// The old and new status are recorded side by side without comparing them, so equal values
        /// still yield a payload that looks like a change. The uuid lets a listener match the item
        /// even if it has since left cell x, y.
        /// </summary>
        public ModelEventMergeItemStatusChangedData GetModelEventMergeItemStatusChangedData(int x, int y, uint uuid, MergeItemStatus oldStatus, MergeItemStatus newStatus)
        {
            ModelEventMergeItemStatusChangedData data = Get<ModelEventMergeItemStatusChangedData>();
            data.x = x;
            data.y = y;
            data.uuid = uuid;
            data.oldStatus = oldStatus;
            data.newStatus = newStatus;
            return data;
        }

        /// <summary>
        /// The item is typed as MergeGenItem, so only that subtype can be reported for a cooldown
        /// refresh.
        /// </summary>
        public ModelEventMergeGenCdRefreshedData GetModelEventMergeGenCdRefreshedData(int x, int y, MergeGenItem item)
        {
            ModelEventMergeGenCdRefreshedData data = Get<ModelEventMergeGenCdRefreshedData>();
            data.x = x;
            data.y = y;
            data.item = item;
            return data;
        }

        public ModelEventMergeBoardLootGainData GetModelEventMergeBoardLootGainData(int x, int y, LootChest loot)
        {
            ModelEventMergeBoardLootGainData data = Get<ModelEventMergeBoardLootGainData>();
            data.x = x;
            data.y = y;
            data.loot = loot;
            return data;
        }

        /// <summary>
        /// The deletedItems list and the rewards array are stored by reference, not copied. If the
        /// caller later clears or refills either one, a listener reading this payload sees the new
        /// contents.
        /// </summary>
        public ModelEventMergeOrderCompleteData GetModelEventMergeOrderCompleteData(uint orderId, List<Tuple<string, Vector2Int>> deletedItems, LootChest[] rewards)
        {
            ModelEventMergeOrderCompleteData data = Get<ModelEventMergeOrderCompleteData>();
            data.orderId = orderId;
            data.deletedItems = deletedItems;
            data.rewards = rewards;
            return data;
        }

        /// <summary>
        /// Counts and flags are copied as plain ints and no delta is computed, so a listener
        /// derives it itself. For example, old 2 and new 5 means three more were completed.
        /// </summary>
        public ModelEventMergeOrderDetailChangedData GetModelEventMergeOrderDetailChangedData(uint orderId, int oldCompletedCount, int newCompletedCount, int oldStatusFlag, int newStatusFlag)
        {
            ModelEventMergeOrderDetailChangedData data = Get<ModelEventMergeOrderDetailChangedData>();
            data.orderId = orderId;
            data.oldCompletedCount = oldCompletedCount;
            data.newCompletedCount = newCompletedCount;
            data.oldStatusFlag = oldStatusFlag;
            data.newStatusFlag = newStatusFlag;
            return data;
        }

        /// <summary>
        /// No field is written: the returned object only signals that sorting changed, and
        /// listeners must read the new order from elsewhere.
        /// </summary>
        public ModelEventMergeOrderSortingChangedData GetModelEventMergeOrderSortingChangedData()
        {
            ModelEventMergeOrderSortingChangedData data = Get<ModelEventMergeOrderSortingChangedData>();
            return data;
        }

        public ModelEventMergeOrdersUpdatedData GetModelEventMergeOrdersUpdatedData()
        {
            ModelEventMergeOrdersUpdatedData data = Get<ModelEventMergeOrdersUpdatedData>();
            return data;
        }

        public ModelEventMergeEnergyChangedData GetModelEventMergeEnergyChangedData()
        {
            ModelEventMergeEnergyChangedData data = Get<ModelEventMergeEnergyChangedData>();
            return data;
        }

        /// <summary>
        /// As with the two getters above, the instance is returned straight from Get&lt;T&gt;()
        /// with nothing assigned.
        /// </summary>
        public ModelEventMergeQueueUpdatedData GetModelEventMergeQueueUpdatedData()
        {
            ModelEventMergeQueueUpdatedData data = Get<ModelEventMergeQueueUpdatedData>();
            return data;
        }

        /// <summary>
        /// Both ids are stored as given, and equal or null ids are not rejected.
        /// </summary>
        public ModelEventMergeEventIdChangedData GetModelEventMergeEventIdChangedData(string oldEventId, string newEventId)
        {
            ModelEventMergeEventIdChangedData data = Get<ModelEventMergeEventIdChangedData>();
            data.oldEventId = oldEventId;
            data.newEventId = newEventId;
            return data;
        }
    }
}
