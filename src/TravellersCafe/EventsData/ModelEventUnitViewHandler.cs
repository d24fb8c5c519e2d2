/*
 * Base for handlers whose events concern a single unit, each reporting that unit's instance id
 * string.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.View;
using UnityEngine;

namespace Miraren.TravellersCafe.EventsData
{
    public abstract class ModelEventUnitViewHandler : ModelEventViewHandler
    {
        public abstract string GetUnitId(EventData eventData);
    }
}
