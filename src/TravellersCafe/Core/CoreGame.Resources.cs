using System;
using System.Collections.Generic;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using UnityEngine;

namespace Miraren.TravellersCafe.Core
{
    public partial class CoreGame
    {
        public Action<ModelEventResourceUpdatedData> ModelEventResourceUpdated;
        public Action<ModelEventDecorSlotTipsUpdatedData> ModelEventDecorSlotTipsUpdated;

        public ResourceManager resourceManager = new ResourceManager();

        Dictionary<string, LootData.Chest> tipsCache = new Dictionary<string, LootData.Chest>();

        /// <summary>
        /// The tips waiting to be claimed at the decor slot (the truck, the windmill ...); null before any.
        /// </summary>
        public LootData.Chest GetTipsCache(string decorSlotId)
        {
            tipsCache.TryGetValue(decorSlotId, out LootData.Chest tips);
            return tips;
        }

        public void SetTipsCache(string decorSlotId, LootData.Chest tips)
        {
            tipsCache[decorSlotId] = tips;
            ModelEventDecorSlotTipsUpdated?.Invoke(new ModelEventDecorSlotTipsUpdatedData { decorSlot = GetDecorSlot(decorSlotId), tips = tips });
        }

        public long GetResourceCount(SpecType specType)
        {
            return resourceManager.GetResourceCount(specType);
        }

        public IEnumerable<SpecType> GetResourceTypeOwned()
        {
            return resourceManager.resources.Keys;
        }

        /// <summary>
        /// Adds delta of the resource (takes it when negative) and tells the views, which fly it up from the
        /// objects it came from or from fromWorldPos.
        /// </summary>
        public void ModifyResourceCount(SpecType specType, long delta, TemplateObject[] from = null, Vector2? fromWorldPos = null, bool isCustomLootGainView = false, string fromContext = null)
        {
            long oldValue = GetResourceCount(specType);
            resourceManager.SetResourceCount(specType, oldValue + delta);
            ModelEventResourceUpdated?.Invoke(EventDataPool.instance.GetModelEventResourceUpdatedData(specType, oldValue, oldValue + delta, from, fromWorldPos, isCustomLootGainView, fromContext));
        }

        /// <summary>
        /// Adds delta of the resource, flying it up from the one object it came from.
        /// </summary>
        public void ModifyResourceCount(SpecType specType, long delta, TemplateObject from)
        {
            ModifyResourceCount(specType, delta, from == null ? null : new[] { from });
        }
    }
}
