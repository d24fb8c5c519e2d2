/*
 * Tells the live event controllers about a change of live event. The old event's controller ends
 * its season when the id changed, and the new event's controller starts its season whenever new
 * data exists.
 */
using System.Collections;
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;

namespace Miraren.TravellersCafe.EventsData
{
    public class ModelEventLiveEventUpdatedViewHandler : ModelEventViewHandler
    {
        protected override IEnumerator PlayInternal(CoreGameView coreGameView, CoreGame coreGame, EventData eventData)
        {
            var myEventData = eventData as ModelEventLiveEventUpdatedData;
            var oldLiveEvent = myEventData.oldData;
            if (oldLiveEvent != null)
            {
                var newLiveEvent = myEventData.newData;
                // A null new event compares as a different id, so removing an event also ends the
                // old season. An unchanged id skips the season end but still reaches the start
                // call below.
                if (oldLiveEvent.id != newLiveEvent?.id)
                {
                    var oldLiveEventController = SkyLiveEventController.GetControllerByEventType(oldLiveEvent.eventType);
                    oldLiveEventController.ViewOnSeasonEnd(coreGame, coreGameView, oldLiveEvent);
                }
            }

            if (myEventData.newData != null)
            {
                var newLiveEventController = SkyLiveEventController.GetControllerByEventType(myEventData.newData.eventType);
                newLiveEventController.ViewOnSeasonStart(coreGame, coreGameView, myEventData.newData);
            }
            yield break;
        }
    }
}
