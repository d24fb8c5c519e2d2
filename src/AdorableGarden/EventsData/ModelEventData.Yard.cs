/*
 * Payloads for yard decor slots, decor changes and item boxes; the yard getters of the pool fill
 * every field here.
 */
using Miraren.Numeric;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    public class ModelEventDecorSlotUpgradedData : EventData
    {
        public string decorSlotId;
        public int oldTier;
        public int newTier;
    }

    public class ModelEventDecorUpdatedData : EventData
    {
        public string decorSlotId;
        public string oldDecorId;
        public string decorId;
    }

    public class ModelEventItemBoxUpdatedData : EventData
    {
        public string itemBoxId;
        public int oldItemCount;
        public int newItemCount;
        /// <summary>
        /// An item box event carries both the old and new count and the old and new IdleNum value.
        /// </summary>
        public IdleNum oldItemValue;
        public IdleNum newItemValue;
        public Vector2 fromWorldPos;
    }
}
