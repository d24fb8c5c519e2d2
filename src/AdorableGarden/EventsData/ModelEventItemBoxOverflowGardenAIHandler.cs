/*
 * Receives item box overflow events and only casts the data; it takes no further action.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.EventsData
{
    public class ModelEventItemBoxOverflowGardenAIHandler : ModelEventGardenAIHandler
    {
        protected override void ExecuteInternal(GardenLogicContext context, EventData myEventData)
        {
            ModelEventItemBoxOverflowData itemBoxOverflowEvent = myEventData as ModelEventItemBoxOverflowData;
        }
    }
}
