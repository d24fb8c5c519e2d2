/*
 * Passes a unit leaving a room to the special units buff manager, together with that room's
 * template id.
 */
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Buff;

namespace Miraren.TravellersCafe.EventsData
{
    public class ModelEventUnitExitedAIHandler : ModelEventAIHandler
    {
        protected override void ExecuteInternal(GameLogicContext context, EventData eventData)
        {
            var myEventData = eventData as ModelEventUnitExitedData;
            SpecialUnitsBuffManager.OnBuffUnitExited(context, myEventData.unit, myEventData.room.templateId);
        }
    }
}
