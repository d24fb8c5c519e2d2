using System.Collections.Generic;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Template;
using UnityEngine;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The merge event the player is in: the board, orders, bubbles, energy, the queue of items
    /// waiting for a free cell, purchases, items seen and stats.
    /// </summary>
    public partial class MergeEventManager : EventManagerBase
    {
        public MergeBoard board = new MergeBoard();
        public MergeOrders orders = new MergeOrders();
        public MergeBubbles bubbles = new MergeBubbles();
        public MergeStatsTracker statsTracker = new MergeStatsTracker();
        public MergeContextAdViewData contextAdViewData = new MergeContextAdViewData();
        public uint itemUUID;
        public long updatedAt;
        public int energy;
        public List<string> queuedItems = new List<string>();
        public Dictionary<string, int> mergePurchaseCount = new Dictionary<string, int>();
        public Dictionary<string, int> evoSeriesUseTimes = new Dictionary<string, int>();
        public HashSet<string> seenItems = new HashSet<string>();

        public override void ResetToNewEvent(string eventId)
        {
            base.ResetToNewEvent(eventId);
            board = new MergeBoard();
            orders = new MergeOrders();
            bubbles = new MergeBubbles();
            statsTracker = new MergeStatsTracker();
            contextAdViewData = new MergeContextAdViewData();
            itemUUID = 0;
            energy = 0;
            nextEnergyRechargeAt = 0;
            queuedItems.Clear();
            mergePurchaseCount.Clear();
            evoSeriesUseTimes.Clear();
            seenItems.Clear();
        }

        /// <summary>
        /// The energy, with the points recharged since the last read added first.
        /// </summary>
        public int GetEnergy()
        {
            RechargeEnergy();
            return energy;
        }

        public void ModifyEnergy(int delta)
        {
            RechargeEnergy();
            energy = Mathf.Max(energy + delta, 0);
            RechargeEnergy();
            ModelEventMergeEnergy?.Invoke(EventDataPool.instance.GetModelEventMergeEnergyChangedData());
        }

        /// <summary>
        /// Adds one point of energy for each secPerEnergy passed since the next point was due, up to
        /// the max. Below the max with no countdown running (a new event, or energy just spent from
        /// the max) the next point's countdown starts now; at or above the max none runs (0).
        /// </summary>
        void RechargeEnergy()
        {
            MergeEventDef def = MergeEventDef.GetById(eventId);
            if (def == null || energy >= def.maxEnergy)
            {
                nextEnergyRechargeAt = 0;
                return;
            }
            long now = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
            if (nextEnergyRechargeAt == 0)
            {
                nextEnergyRechargeAt = now + def.secPerEnergy;
            }
            if (now < nextEnergyRechargeAt)
            {
                return;
            }
            int points = (int)System.Math.Min((now - nextEnergyRechargeAt) / def.secPerEnergy + 1, def.maxEnergy - energy);
            energy += points;
            nextEnergyRechargeAt = energy < def.maxEnergy ? nextEnergyRechargeAt + points * def.secPerEnergy : 0;
            ModelEventMergeEnergy?.Invoke(EventDataPool.instance.GetModelEventMergeEnergyChangedData());
        }

        public void QueueAddItem(string itemId)
        {
            queuedItems.Add(itemId);
            ModelEventMergeQueueUpdated?.Invoke(EventDataPool.instance.GetModelEventMergeQueueUpdatedData());
        }

        public string PeekFirstItem()
        {
            return queuedItems.Count > 0 ? queuedItems[0] : null;
        }

        public string QueuePopFirstItem()
        {
            string itemId = queuedItems[0];
            queuedItems.RemoveAt(0);
            ModelEventMergeQueueUpdated?.Invoke(EventDataPool.instance.GetModelEventMergeQueueUpdatedData());
            return itemId;
        }

        public bool IsSeen(string itemId)
        {
            return seenItems.Contains(itemId);
        }

        public void SetAsSeen(string itemId)
        {
            seenItems.Add(itemId);
        }

        public int GetMergeEventPurchaseCount(string offerId)
        {
            return GetCount(mergePurchaseCount, offerId);
        }

        public void IncMergeEventPurchaseCount(string offerId)
        {
            mergePurchaseCount[offerId] = GetCount(mergePurchaseCount, offerId) + 1;
        }

        public int GetEvoSeriesUseTimes(string templateId)
        {
            return GetCount(evoSeriesUseTimes, templateId);
        }

        public void IncEvoSeriesUseTimes(string templateId)
        {
            evoSeriesUseTimes[templateId] = GetCount(evoSeriesUseTimes, templateId) + 1;
        }

        /// <summary>
        /// The furthest-merged item of the series on the board or in the queue, or null.
        /// </summary>
        public string GetHighestTierItemOnBoardOrQueueFromSeries(MBItemSeriesTemplate series)
        {
            int best = -1;
            foreach (MergeItem item in board.GetAll())
            {
                best = Mathf.Max(best, series.GetItemIndex(item.templateId));
            }
            foreach (string itemId in queuedItems)
            {
                best = Mathf.Max(best, series.GetItemIndex(itemId));
            }
            return best < 0 ? null : series.mbItemIds[best];
        }
    }

    /// <summary>
    /// Bubbles spawned since the event started and merges made since the last bubble.
    /// </summary>
    public class MergeBubbles
    {
        public int bubblesSinceReset;
        public int mergesSinceLastBubble;

        public int GetBubblesSinceReset()
        {
            return bubblesSinceReset;
        }

        public int GetMergesSinceLastBubble()
        {
            return mergesSinceLastBubble;
        }

        public void OnSpawnBubble()
        {
            bubblesSinceReset++;
            mergesSinceLastBubble = 0;
        }

        public void OnMergeItem()
        {
            mergesSinceLastBubble++;
        }
    }

    /// <summary>
    /// Counters kept for analytics over the event, by key.
    /// </summary>
    public class MergeStatsTracker
    {
        public Dictionary<string, int> stats = new Dictionary<string, int>();

        public int GetStat(string key)
        {
            int value;
            return stats.TryGetValue(key, out value) ? value : 0;
        }

        public void ModStat(string key, int delta)
        {
            stats[key] = GetStat(key) + delta;
        }
    }

    /// <summary>
    /// The board's watch-an-ad charges and when the last one was used (Unix seconds; 0 before
    /// the first use).
    /// </summary>
    public class MergeContextAdViewData
    {
        public int charges;
        public long lastChargeUsedAt;
    }
}
