/*
 * Passes the decor template id from a catalog unlock request to the AI controller's
 * UnlockHouseDecorCatalog. The cast throws if an event of another data type arrives.
 */
namespace Miraren.AdorableGarden.EventsData
{
    using Miraren.AdorableGarden.AI;
    using UnityEngine;

    public class GardenViewEventHouseDecorCatalogUnlockRequestedAIHandler : GardenViewEventAIHandler
    {
        protected override void ExecuteInternal(GardenLogicContext context, EventData myEventData)
        {
            var eventData = (ViewEventHouseDecorCatalogUnlockRequestedData)myEventData;
            context.Ai.UnlockHouseDecorCatalog(eventData.decorTemplateId);
        }
    }
}
