using System;
using System.Collections.Generic;
using Miraren.Numeric;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// The player's state in the current live event: which event and season, its token and consumable counts,
    /// how often each offer was bought, and values the event's controllers and buffs store by key.
    /// </summary>
    public class LiveEventManager : Miraren.Util.IDataStore
    {
        public string liveEventId;
        public LiveEventSeasonData liveEventSeasonData;
        public SpecType eventTokenType = SpecType.NULL;
        public SkyNum tokenCount = SkyNum.Zero;
        /// <summary>
        /// The max truck profit when the event started: event prices are scaled by it.
        /// </summary>
        public SkyNum maxAcornTipsAtStart = SkyNum.Zero;
        public Dictionary<string, int> offerBoughtCounts = new Dictionary<string, int>();
        public Dictionary<SpecType, SkyNum> consumables = new Dictionary<SpecType, SkyNum>();
        public Dictionary<string, object> dataStore = new Dictionary<string, object>();

        public int GetBoughtCount(string offerId)
        {
            return offerBoughtCounts.TryGetValue(offerId, out int count) ? count : 0;
        }

        public void IncBoughtCount(string offerId)
        {
            offerBoughtCounts[offerId] = GetBoughtCount(offerId) + 1;
        }

        public void ResetOfferPurchaseCount()
        {
            offerBoughtCounts.Clear();
        }

        /// <summary>
        /// The count of the event's own token; other tokens are not held.
        /// </summary>
        public long GetTokenCount(SpecType specType)
        {
            return specType == eventTokenType ? tokenCount.RoundToLong() : 0;
        }

        public SkyNum GetConsumableCount(SpecType specType)
        {
            return consumables.TryGetValue(specType, out SkyNum count) ? count : SkyNum.Zero;
        }

        public void ModifyConsumablesCount(SpecType specType, SkyNum delta)
        {
            consumables[specType] = GetConsumableCount(specType) + delta;
        }

        public void ResetConsumablesCount()
        {
            consumables.Clear();
        }

        /// <summary>
        /// The value stored under key as a T (a stored long read as an int is converted), or defaultValue.
        /// </summary>
        public T GetDataStoreValue<T>(string key, T defaultValue)
        {
            return dataStore.TryGetValue(key, out object value) ? (T)Convert.ChangeType(value, typeof(T)) : defaultValue;
        }

        public void SetDataStoreValue<T>(string key, T value)
        {
            dataStore[key] = value;
        }

        public void ResetDataStore()
        {
            dataStore.Clear();
        }

        /// <summary>
        /// The max truck profit taken when the event started, or the current one if none was taken.
        /// </summary>
        public SkyNum GetMaxAcornAtStart(CoreGame game)
        {
            return maxAcornTipsAtStart > SkyNum.Zero ? maxAcornTipsAtStart : game.CountPerkValue(SpecType.MAX_TRUCK_PROFIT);
        }
    }
}
