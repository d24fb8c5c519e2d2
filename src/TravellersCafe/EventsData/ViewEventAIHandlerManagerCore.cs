/*
 * Executes a view event by resolving its cached handler through ViewEventAIHandler and running
 * that handler with the logic context.
 */
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.EventsData;

namespace Miraren.TravellersCafe.EventsData
{
    public class ViewEventAIHandlerManagerCore : ViewEventAIHandlerManager
    {
        public override void Execute(AI.GameLogicContext context, EventData eventData)
        {
            ViewEventAIHandler.GetViewEventAIHandler(eventData).Execute(context, eventData);
        }
    }
}
