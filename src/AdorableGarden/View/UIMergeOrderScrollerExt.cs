/*
 * Keeps a set of order cells in step with the merge event's order list, animating additions and
 * removals one at a time. SyncToCreateOrDeleteOrderCells creates cells for new orders, reorders
 * all cells to match the model and enqueues an add or remove entry for each change. The coroutine
 * started by Start drains that queue, showing added cells and releasing removed ones after their
 * waits. OrderCells maps order id to cell and keeps a removed cell until its queue entry is
 * processed. Model events trigger either a resync or a completion refresh of one cell.
 */
using UnityEngine;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System;
using I2.Loc;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.EventsData;
using Miraren.UI;
using Miraren.AdorableGarden.Loot;

namespace Miraren.AdorableGarden.View
{
    public static class UIMergeOrderScrollerExt
    {
        /// <summary>
        /// Boxed into the object queue. isInstant skips the create and remove waits.
        /// </summary>
        private struct QueueData
        {
            public bool isAdd;
            public uint orderId;
            public bool isInstant;

            public QueueData(bool isAdd, uint orderId, bool isInstant)
            {
                this.isAdd = isAdd;
                this.orderId = orderId;
                this.isInstant = isInstant;
            }
        }

        public static void Initialize(HouseGame game, HouseGameView gameView, UIMergeOrderScroller scroller, string eventId)
        {
            // A scroller initialized for a different event id logs an error and keeps its current
            // cells.
            if (game.mergeEventManager.eventId != eventId)
            {
                SkyDebug.LogError("[UIMergeOrderScrollerExt].InitializeData Event Id mismatch");
                return;
            }

            scroller.orderPool.ReleaseAll();

            if (scroller.OrderCells == null)
            {
                scroller.OrderCells = new Dictionary<uint, UIMergeOrderCell>();
            }
            else
            {
                scroller.OrderCells.Clear();
            }

            // An instant sync does not hide new cells, though their add entries are still queued.
            SyncToCreateOrDeleteOrderCells(game, gameView, scroller, isInstant: true);
        }

        public static void Unload(HouseGame game, HouseGameView gameView, UIMergeOrderScroller scroller)
        {
            scroller.orderPool.ReleaseAll();
            scroller.OrderCells?.Clear();

            // OrderQueue is not emptied here. Entries whose id has no cell are dropped when the
            // queue is next processed.
            if (scroller.OrderQueueProcess != null)
            {
                scroller.StopCoroutine(scroller.OrderQueueProcess);
                scroller.OrderQueueProcess = null;
            }
        }

        public static void Start(HouseGame game, HouseGameView gameView, UIMergeOrderScroller scroller)
        {
            // Must run for queued changes to take effect. Without it, cells added with isInstant
            // false stay hidden and removed cells are never released.
            scroller.OrderQueueProcess = scroller.StartCoroutine(ProcessOrderQueue(game, gameView, scroller));
        }

        public static UIMergeOrderCell GetOrderCell(UIMergeOrderScroller scroller, uint orderId)
        {
            UIMergeOrderCell cellView = null;
            if (scroller.OrderCells?.TryGetValue(orderId, out cellView) == true)
            {
                return cellView;
            }
            return null;
        }

        public static void OnModelEventMergeOrdersUpdated(HouseGame game, HouseGameView gameView, UIMergeOrderScroller scroller, ModelEventMergeOrdersUpdatedData eventData)
        {
            SkyDebug.Log("[UIMergeOrderScrollerExt].OnModelEventMergeOrdersUpdated");
            SyncToCreateOrDeleteOrderCells(game, gameView, scroller, isInstant: false);
        }

        public static void OnModelEventMergeOrderComplete(HouseGame game, HouseGameView gameView, UIMergeOrderScroller scroller, ModelEventMergeOrderCompleteData eventData)
        {
            SkyDebug.Log($"[UIMergeOrderScrollerExt].OnModelEventMergeOrderComplete [{eventData.orderId}]");
            UIMergeOrderCell cellView = null;
            if (scroller.OrderCells?.TryGetValue(eventData.orderId, out cellView) == true)
            {
                UIMergeOrderCellExt.OnOrderComplete(cellView, eventData.rewards);
            }
            // The button is hidden first; the sync then enqueues the removal once the order has
            // left the model list.
            SyncToCreateOrDeleteOrderCells(game, gameView, scroller, isInstant: false);
        }

        public static void OnModelEventMergeCreateItem(HouseGame game, HouseGameView gameView, UIMergeOrderScroller scroller, ModelEventMergeCreateItemData eventData)
        {
        }

        public static void OnModelEventMergeDeleteItem(HouseGame game, HouseGameView gameView, UIMergeOrderScroller scroller, ModelEventMergeDeleteItemData eventData)
        {
        }

        public static void OnModelEventMergeSpawnItem(HouseGame game, HouseGameView gameView, UIMergeOrderScroller scroller, ModelEventMergeSpawnItemData eventData)
        {
        }

        public static void OnModelEventMergeItemStatusChanged(HouseGame game, HouseGameView gameView, UIMergeOrderScroller scroller, ModelEventMergeItemStatusChangedData eventData)
        {
        }

        public static void OnModelEventMergeOrderDetailChanged(HouseGame game, HouseGameView gameView, UIMergeOrderScroller scroller, ModelEventMergeOrderDetailChangedData eventData)
        {
            // Only a change in completed items or status flag triggers a refresh, which is what
            // lets the cell detect newly completed items.
            if (eventData.oldItemsCompleted != eventData.newItemsCompleted ||
                eventData.oldStatusFlag != eventData.newStatusFlag)
            {
                RefreshOrderCompletionStatus(game, gameView, scroller, eventData.orderId);
            }
        }
        
        public static void OnModelEventMergeOrderSortingChanged(HouseGame game, HouseGameView gameView, UIMergeOrderScroller scroller, ModelEventMergeOrderSortingChangedData eventData)
        {
            SyncToCreateOrDeleteOrderCells(game, gameView, scroller, isInstant: false);
        }

        static void OnCellClick(HouseGame game, HouseGameView gameView, UIMergeOrderScroller scroller, uint orderId)
        {
            SkyDebug.Log($"[UIMergeOrderScrollerExt].OnCellClick [{orderId}]");

            var data = EventDataPool.instance.GetViewEventMergeOrderCompleteRequestedData(orderId);
            gameView.ViewEventMergeOrderCompleteRequested?.Invoke(data);
        }

        static IEnumerator ProcessOrderQueue( HouseGame game, HouseGameView gameView, UIMergeOrderScroller scroller)
        {
            while (true)
            {
                // Entries are handled one at a time, and an empty queue yields a frame.
                if (scroller.OrderQueue != null && scroller.OrderQueue.Count > 0)
                {
                    QueueData queueData = (QueueData)scroller.OrderQueue.Dequeue();

                    UIMergeOrderCell cellView = null;
                    // An entry whose order has no cell, such as a second removal of the same id,
                    // is dropped, and the loop waits a frame.
                    if (scroller.OrderCells?.TryGetValue(queueData.orderId, out cellView) == true)
                    {
                        if (queueData.isAdd == true)
                        {
                            UIMergeOrderCellExt.SetDisplay(cellView, true);
                            // The nested coroutine runs to completion before the next entry, so a
                            // non-instant add delays the queue by half a second.
                            yield return UIMergeOrderCellExt.OnOrderCreated(cellView, queueData.isInstant);
                        }
                        else
                        {
                            // The cell leaves OrderCells before its one-second delayed release, so
                            // a later sync will not enqueue it again.
                            scroller.OrderCells.Remove(queueData.orderId);
                            yield return UIMergeOrderCellExt.OnOrderRemoved(cellView, queueData.isInstant);
                        }
                        continue;
                    }
                }

                yield return null;
            }
        }

        static void EnqueueOrderAddOrRemove(HouseGame game, HouseGameView gameView, UIMergeOrderScroller scroller, bool isAdd, uint orderId, bool isInstant)
        {
            scroller.OrderQueue ??= new ListQueue<object>();

            var queueData = new QueueData(isAdd, orderId, isInstant);

            scroller.OrderQueue.Enqueue(queueData);
        }
        
        static UIMergeOrderCell CreateOrderCell(HouseGame game, HouseGameView gameView, UIMergeOrderScroller scroller, uint orderId)
        {
            var cellView = scroller.orderPool.Get<UIMergeOrderCell>();
            cellView.Initialize(game, gameView, orderId, scroller.unitParent);
            // Assigning default drops handlers left over from an earlier use of the pooled cell.
            // The lambda's orderId is the id the cell passes when clicked.
            cellView.onClick = default;
            cellView.onClick += (orderId) => { OnCellClick(game, gameView, scroller, orderId); };

            return cellView;
        }

        static void SyncToCreateOrDeleteOrderCells(HouseGame game, HouseGameView gameView, UIMergeOrderScroller scroller, bool isInstant)
        {
            var orders = game.mergeEventManager.orders.orders;
            if (orders == null)
                return;

            if (scroller.OrderCells == null)
            {
                scroller.OrderCells = new Dictionary<uint, UIMergeOrderCell>();
            }

            // orderAliveOldOrders collects the ids created in this pass, so the removal loop can
            // skip them without scanning orders.
            List<uint> orderAliveOldOrders = ListPool<uint>.Get();
            List<uint> orderDead = ListPool<uint>.Get();

            // create new cells
            foreach (var order in orders)
            {
                if (scroller.OrderCells.TryGetValue(order.orderId, out var cellView) == false)
                {
                    cellView = CreateOrderCell(game, gameView, scroller, orderId: order.orderId);
                    orderAliveOldOrders.Add(order.orderId);
                    scroller.OrderCells.Add(order.orderId, cellView);
                    
                    // Non-instant cells start hidden and become visible only when the queue
                    // reaches their add entry.
                    if (isInstant == false)
                    {
                        UIMergeOrderCellExt.SetDisplay(cellView, false);
                    }
                    
                    EnqueueOrderAddOrRemove(game, gameView, scroller, isAdd: true, order.orderId, isInstant);
                }

                // Every cell, new or existing, is moved to the end in model order, so sibling
                // order follows the orders list.
                cellView.transform.SetAsLastSibling();
            }

            // delete dead cells
            foreach (var kvp in scroller.OrderCells)
            {
                uint orderId = kvp.Key;

                if (orderAliveOldOrders.Contains(orderId))
                    continue;

                bool isAlive = false;
                foreach (var order in orders)
                {
                    if (kvp.Key == order.orderId)
                    {
                        isAlive = true;
                        break;
                    }
                }

                if (isAlive == false)
                {
                    orderDead.Add(orderId);
                }
            }

            // Removals are enqueued after all additions of this pass. Example: with cells for 1
            // and 2 and orders 2 and 3, cell 3 is created and its add enqueued, then 1 is found
            // absent and its removal is enqueued. Cell 1 stays in OrderCells until that entry is
            // processed.
            foreach (var orderId in orderDead)
            {
                EnqueueOrderAddOrRemove(game, gameView, scroller, isAdd: false, orderId, isInstant);
            }

            // Both lists go back to ListPool, so they must not be used after this point.
            ListPool<uint>.Release(orderAliveOldOrders);
            ListPool<uint>.Release(orderDead);
        }

        private static void RefreshOrderCompletionStatus(HouseGame game, HouseGameView gameView, UIMergeOrderScroller scroller, uint orderId)
        {
            // The cell is found by scanning OrderCells and refreshed with the current model order.
            // An id without a cell does nothing.
            var orders = game.mergeEventManager.orders.GetMergeOrder(orderId);

            foreach (var kvp in scroller.OrderCells)
            {
                if (kvp.Key == orderId)
                {
                    UIMergeOrderCellExt.RefreshCompletionStatus(game, gameView, kvp.Value, orders);
                    return;
                }
            }
        }
    }
}
