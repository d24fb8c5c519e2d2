/*
 * Payloads for the merge board: item creation, spawning, deletion, moves, status and cooldown
 * changes, loot gains and orders. Board cells are given as x and y ints. A move carries both its
 * source and target cell, so handlers know both ends.
 */
using System;
using System.Collections.Generic;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    public class ModelEventMergeCreateItemData : EventData
    {
        public MergeItem item;
        public MergeSpawnContext spawnContext;
        public bool doAutoSelect;
    }

    public class ModelEventMergeSpawnItemData : EventData
    {
        public MergeItem spawnedItem;
        public MergeSpawnContextBoardToBoard spawnContext;
    }

    public class ModelEventMergeDeleteItemData : EventData
    {
        public int x;
        public int y;
        public MergeItem item;
        public string context;
    }

    public class ModelEventMergeMoveItemData : EventData
    {
        public int fromX;
        public int fromY;
        public int toX;
        public int toY;
        public MergeItem item;
    }

    public class ModelEventMergeItemStatusChangedData : EventData
    {
        public int x;
        public int y;
        /// <summary>
        /// Names the item by its cell and a uint uuid rather than by a MergeItem reference.
        /// </summary>
        public uint uuid;
        public MergeItemStatus oldStatus;
        public MergeItemStatus newStatus;
    }

    public partial class ModelEventMergeGenCdRefreshedData : EventData
    {
        public int x;
        public int y;
        public MergeGenItem item;
    }

    public class ModelEventMergeBoardLootGainData : EventData
    {
        public int x;
        public int y;
        public LootChest loot;
    }

    public partial class ModelEventMergeOrderCompleteData : EventData
    {
        public uint orderId;
        /// <summary>
        /// Each deleted item is a Tuple of a string and its board cell as a Vector2Int. The list
        /// and the rewards array are references, shared with whoever filled them.
        /// </summary>
        public List<Tuple<string, Vector2Int>> deletedItems;
        public LootChest[] rewards;
    }

    public partial class ModelEventMergeOrderDetailChangedData : EventData
    {
        public uint orderId;
        public int oldCompletedCount;
        public int newCompletedCount;
        public int oldStatusFlag;
        public int newStatusFlag;
    }

    /// <summary>
    /// This event and the next carry no fields; their type alone says the orders changed.
    /// </summary>
    public class ModelEventMergeOrderSortingChangedData : EventData
    {
    }

    public class ModelEventMergeOrdersUpdatedData : EventData
    {
    }

    public partial class ModelEventMergeEventIdChangedData : EventData
    {
        public string oldEventId;
        public string newEventId;
    }
}
