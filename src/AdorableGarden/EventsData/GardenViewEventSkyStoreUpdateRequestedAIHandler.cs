namespace Miraren.AdorableGarden.EventsData
{
    using Miraren.AdorableGarden.AI;
    using UnityEngine;

    /// <summary>
    /// Handles a sky store update request from the view by calling ForceGenerateStore on the sky
    /// store sub-controller, after casting the event to its data type.
    /// </summary>
    public class GardenViewEventSkyStoreUpdateRequestedAIHandler : GardenViewEventAIHandler
    {
        protected override void ExecuteInternal(GardenLogicContext context, EventData myEventData)
        {
            var eventData = (ViewEventSkyStoreUpdateRequestedData)myEventData;
            context.Ai.GetAISubController<SkyStoreGardenAISubController>().ForceGenerateStore();
        }
    }
}
