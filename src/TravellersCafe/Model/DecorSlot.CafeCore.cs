using System.Collections.Generic;
using Miraren.TravellersCafe.Core;
using UnityEngine;

namespace Miraren.TravellersCafe.Model
{
    public partial class DecorSlot
    {
        /// <summary>
        /// Stores value under key; null clears the key (GetDataStoreValue gives its default again).
        /// </summary>
        public void SetDataStoreValue(string key, object value)
        {
            if (value == null)
            {
                dataStore.Remove(key);
                return;
            }
            dataStore[key] = value;
        }

        /// <summary>
        /// Every spot the slot takes up in its room (room space): the positions of its placement points.
        /// </summary>
        public List<Vector2> GetAllPos(CoreGame game)
        {
            List<Vector2> result = new List<Vector2>();
            foreach (var placement in GetDecorSlotData().placements)
            {
                if (!result.Contains(placement.pos))
                {
                    result.Add(placement.pos);
                }
            }
            return result;
        }
    }
}
