/*
 * Base for handlers whose events concern a single item, each reporting that item's instance id.
 */
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.View;

namespace Miraren.TravellersCafe.EventsData
{
    public abstract class ModelEventItemViewHandler : ModelEventViewHandler
    {
        public abstract long GetItemId(EventData eventData);
    }
}
