/*
 * Passes a unit entering a room to the special units buff manager, together with that room's
 * template id.
 */
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Buff;

namespace Miraren.TravellersCafe.EventsData
{
    public class ModelEventUnitEnteredAIHandler : ModelEventAIHandler
    {
        protected override void ExecuteInternal(GameLogicContext context, EventData eventData)
        {
            var myEventData = eventData as ModelEventUnitEnteredData;
            SpecialUnitsBuffManager.OnBuffUnitEntered(context, myEventData.unit, myEventData.room.templateId);
        }
    }
}
