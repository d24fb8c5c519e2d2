using System;
using System.Collections.Generic;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;
using UnityEngine;

namespace Miraren.TravellersCafe.Core
{
    /// <summary>
    /// The sanctuary barn: how many of each grown or crafted item it holds.
    /// </summary>
    public partial class CoreGame
    {
        public Action<ModelEventBarnItemUpdatedData> ModelEventBarnItemUpdated;

        Dictionary<string, int> barnItemCounts = new Dictionary<string, int>();

        public int GetBarnItemCount(string barnItemId)
        {
            barnItemCounts.TryGetValue(barnItemId, out int count);
            return count;
        }

        public int GetAllBarnItemCount()
        {
            int total = 0;
            foreach (int count in barnItemCounts.Values)
            {
                total += count;
            }
            return total;
        }

        /// <summary>
        /// Adds delta of the barn item (taken when negative; never below 0) and shows it fly into the barn from
        /// the objects it came from, or from fromWorldPos.
        /// </summary>
        public void ModifyBarnItemCount(string barnItemId, int delta, TemplateObject[] from = null, Vector2? fromWorldPos = null, string fromContext = null)
        {
            int oldTotal = GetAllBarnItemCount();
            int oldCount = GetBarnItemCount(barnItemId);
            barnItemCounts[barnItemId] = Math.Max(0, GetBarnItemCount(barnItemId) + delta);
            ModelEventBarnItemUpdated?.Invoke(new ModelEventBarnItemUpdatedData
            {
                barnItemId = barnItemId,
                oldBarnTotalCount = oldTotal,
                newBarnTotalCount = GetAllBarnItemCount(),
                oldItemCount = oldCount,
                newItemCount = GetBarnItemCount(barnItemId),
                from = from,
                useFromWorldPos = fromWorldPos.HasValue,
                fromWorldPos = fromWorldPos ?? Vector2.zero,
                createdStamp = ServerTimeSubManager.serverTimeUtc.ToUnixTimeMilliseconds(),
            });
        }
    }
}
