/*
 * Handles the new-guest-served event as a unit event. It reports the event's unit instance id and
 * plays no animation.
 */
using Miraren.TravellersCafe.Audio;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using Miraren.UI.MetaUI;
using System.Collections;
using UnityEngine;

namespace Miraren.TravellersCafe.EventsData
{
    public class ModelEventNewGuestServedViewHandler : ModelEventUnitViewHandler
    {
        public SkyAssetPrefab guestInfoViewPrefab = new SkyAssetPrefab(AssetLoadType.Resource, "shared/guestmanage/prefabs", "GuestInfoView_NewGuest");

        public ModelEventNewGuestServedViewHandler() { }

        /// <summary>
        /// The explicit cast throws InvalidCastException if given a different event type.
        /// </summary>
        public override string GetUnitId(EventData eventData)
        {
            ModelEventNewGuestServedData myEventData = (ModelEventNewGuestServedData)eventData;
            return myEventData.unit.GetInstanceId();
        }

        protected override IEnumerator PlayInternal(CoreGameView coreGameView, CoreGame coreGame, EventData eventData)
        {
            // Ending at once means this event adds no delay to the event sequence.
            yield break;
        }
    }
}
