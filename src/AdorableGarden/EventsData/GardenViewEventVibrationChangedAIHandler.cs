namespace Miraren.AdorableGarden.EventsData
{
    using AI;
    using UnityEngine;

    /// <summary>
    /// Passes the vibration on/off toggle from the view to the settings sub-controller's
    /// SetIsHaveVibration. The cast throws if the dispatched event has another data type.
    /// </summary>
    public class GardenViewEventVibrationChangedAIHandler : GardenViewEventAIHandler
    {
        protected override void ExecuteInternal(GardenLogicContext context, EventData myEventData)
        {
            var eventData = (ViewEventVibrationChangedData)myEventData;
            context.Ai.GetAISubController<SettingsAISubController>().SetIsHaveVibration(eventData.isOn);
        }
    }
}
