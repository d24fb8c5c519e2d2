/*
 * Passes the opened loot box's template id from the event to the garden context's
 * OnModelEventLootBoxOpenedOnly callback.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;
using Miraren.Analytics;

namespace Miraren.AdorableGarden.EventsData
{
    public class ModelEventLootboxOpenedOnlyAIHandler : ModelEventGardenAIHandler
    {
        protected override void ExecuteInternal(GardenLogicContext context, EventData myEventData)
        {
            var eventData = myEventData as ModelEventLootBoxOpenedOnlyData;
            var raceController = context.Ai.GetAISubController<RaceGardenAISubController>();
            context.OnModelEventLootBoxOpenedOnly(eventData.lootboxTemplateId);
        }
    }
}
