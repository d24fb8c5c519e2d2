/*
 * Passes a changed CCPA opt-out choice from the view to the settings AI subcontroller.
 */
using Miraren.TravellersCafe.AI;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.View;

namespace Miraren.TravellersCafe.EventsData
{
    public class ViewEventCCPAOptOutChangedAIHandler : ViewEventAIHandler
    {
        override protected void ExecuteInternal(GameLogicContext context, EventData myEventData)
        {
            // The explicit cast throws InvalidCastException for any other event type.
            ViewEventCCPAOptOutChangedData eventData = (ViewEventCCPAOptOutChangedData)myEventData;

            var settingsController = context.ai.GetSubController<SettingsAISubController>();
            settingsController.SetIsCCPAOptOut(eventData.isOptOut);
        }
    }
}
