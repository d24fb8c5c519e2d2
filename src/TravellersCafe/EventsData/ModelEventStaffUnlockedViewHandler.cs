/*
 * Casts the staff-unlocked event data and plays nothing, so the event adds no delay.
 */
using Miraren.Numeric;
using Miraren.TravellersCafe.Audio;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.TravellersCafe.View;
using System.Collections;

namespace Miraren.TravellersCafe.EventsData
{
    public class ModelEventStaffUnlockedViewHandler : ModelEventViewHandler
    {
        public ModelEventStaffUnlockedViewHandler() { }

        protected override IEnumerator PlayInternal(CoreGameView coreGameView, CoreGame coreGame, EventData myEventData)
        {
            // The explicit cast throws InvalidCastException for a different event type.
            ModelEventStaffUnlockedData myCastEventData = (ModelEventStaffUnlockedData)myEventData;
            yield break;
        }
    }
}
