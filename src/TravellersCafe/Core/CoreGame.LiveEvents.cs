/*
 * Live event hooks on CoreGame. It declares two model events for the live event's update and
 * purchase, and keeps the LiveEventManager that holds the event's state. Two entry points change
 * the manager's token and consumable counts.
 */
using System;
using Miraren.Numeric;
using Miraren.TravellersCafe.EventsData;
using Miraren.TravellersCafe.Model;

namespace Miraren.TravellersCafe.Core
{
    public partial class CoreGame
    {
        public Action<ModelEventLiveEventUpdatedData> ModelEventLiveEventUpdated;
        public Action<ModelEventLiveEventPurchasedData> ModelEventLiveEventPurchased;

        public LiveEventManager liveEventManager = new LiveEventManager();

        /// <summary>
        /// Adds to the running event's token count; a token of another event is not kept.
        /// </summary>
        public void ModifyLiveEventTokenCount(SpecType specType, SkyNum delta)
        {
            // Compared against the manager's current token type, so a delta for any other SpecType
            // is dropped and no event is raised.
            if (specType == liveEventManager.eventTokenType)
            {
                liveEventManager.tokenCount += delta;
            }
        }

        public void ModifyLiveEventConsumableCount(SpecType specType, SkyNum delta)
        {
            liveEventManager.ModifyConsumablesCount(specType, delta);
        }
    }
}
