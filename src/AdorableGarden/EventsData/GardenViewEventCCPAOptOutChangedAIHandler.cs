/*
 * Forwards the view's CCPA opt-out toggle to the settings sub-controller. The cast to its own data
 * type throws InvalidCastException if dispatch sent any other type.
 */
namespace Miraren.AdorableGarden.EventsData
{
    using AI;
    using UnityEngine;

    public class GardenViewEventCCPAOptOutChangedAIHandler : GardenViewEventAIHandler
    {
        protected override void ExecuteInternal(GardenLogicContext context, EventData myEventData)
        {
            var eventData = (ViewEventCCPAOptOutChangedData)myEventData;
            context.Ai.GetAISubController<SettingsAISubController>().SetIsCCPAOptOut(eventData.isOptOut);
        }
    }
}
