/*
 * Forwards each item box update event, cast to its concrete type, to the garden context's item box
 * updated handler.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.EventsData
{
    public class ModelEventItemBoxUpdatedGardenAIHandler : ModelEventGardenAIHandler
    {
        protected override void ExecuteInternal(GardenLogicContext context, EventData myEventData)
        {
            ModelEventItemBoxUpdatedData itemBoxOverflowEvent = myEventData as ModelEventItemBoxUpdatedData;
            context.OnModelEventItemBoxUpdatedHandler(itemBoxOverflowEvent);
        }
    }
}
