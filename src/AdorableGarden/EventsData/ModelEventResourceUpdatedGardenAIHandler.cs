/*
 * Forwards a resource update to the garden context, then logs the change to analytics with its
 * spec type, old and new values, analytics source and secondary context.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;
using Miraren.Analytics;

namespace Miraren.AdorableGarden.EventsData
{
    public class ModelEventResourceUpdatedGardenAIHandler : ModelEventGardenAIHandler
    {
        protected override void ExecuteInternal(GardenLogicContext context, EventData myEventData)
        {
            ModelEventResourceUpdatedData resourceUpdateEvent = myEventData as ModelEventResourceUpdatedData;

            context.OnModelEventResourceUpdatedHandler(resourceUpdateEvent);

            SkyAnalyticsSubManager.LogResourceChanged(resourceUpdateEvent.specType, resourceUpdateEvent.oldValue,
                resourceUpdateEvent.newValue, resourceUpdateEvent.analyticsSrc, resourceUpdateEvent.secondaryContext);
        }
    }
}
