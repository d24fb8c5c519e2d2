/*
 * Whenever the live event id changes, forces the sky store sub-controller to regenerate the store;
 * the event data itself is not read.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.EventsData
{
    public class ModelEventLiveEventIdChangedGardenAIHandler : ModelEventGardenAIHandler
    {
        protected override void ExecuteInternal(GardenLogicContext context, EventData eventData)
        {
            var storeController = context.Ai.GetAISubController<SkyStoreGardenAISubController>();
            storeController.ForceGenerateStore();
        }
    }
}
