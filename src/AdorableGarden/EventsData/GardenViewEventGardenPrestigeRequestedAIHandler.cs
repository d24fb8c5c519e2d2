/*
 * Turns a prestige request from the view into a call to the AI controller's Prestige, after
 * casting the event to its request data type.
 */
namespace Miraren.AdorableGarden.EventsData
{
    using Miraren.AdorableGarden.AI;
    using UnityEngine;

    public class GardenViewEventGardenPrestigeRequestedAIHandler : GardenViewEventAIHandler
    {
        protected override void ExecuteInternal(GardenLogicContext context, EventData myEventData)
        {
            var eventData = (ViewEventGardenPrestigeRequestedData)myEventData;
            context.Ai.Prestige();
        }
    }
}
