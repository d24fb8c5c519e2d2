using System;
using System.Collections.Generic;
using Miraren.Util;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The saved state of the live event the player is in (festival, pet or merge event): its id,
    /// its own resources and a key-value store; all of it starts over with each new event.
    /// </summary>
    public abstract partial class EventManagerBase : IDataStore
    {
        public string eventId;
        public bool wasEventOpened;
        public ResourceManager resourceManager = new ResourceManager();
        public Dictionary<string, object> dataStore = new Dictionary<string, object>();

        public virtual void ResetToNewEvent(string eventId)
        {
            this.eventId = eventId;
            wasEventOpened = false;
            resourceManager = new ResourceManager();
            dataStore.Clear();
        }

        public T GetDataStoreValue<T>(string key, T defaultValue)
        {
            object value;
            if (!dataStore.TryGetValue(key, out value) || value == null)
            {
                return defaultValue;
            }
            return value is T ? (T)value : (T)Convert.ChangeType(value, typeof(T));
        }

        public void SetDataStoreValue<T>(string key, T value)
        {
            dataStore[key] = value;
        }

        protected static int GetCount(Dictionary<string, int> counts, string id)
        {
            int count;
            return counts.TryGetValue(id, out count) ? count : 0;
        }
    }

    /// <summary>
    /// A live event's special guest: charges that refill on a cooldown, and visits since the last
    /// summon.
    /// </summary>
    public class SpecialGuestCharges
    {
        public int charges;
        public long chargeCDStartAt;
        public int countSinceLastSummon;
    }
}
