/*
 * Calls WatchAdToRerollStaffChoice on the floor sub-controller for the event's floor id and reacts
 * only to the success flag passed to its callback.
 */
using Miraren.AdorableGarden.AI;

namespace Miraren.AdorableGarden.EventsData
{
    public class ViewEventFloorRerollGardenerAIHandler : GardenViewEventAIHandler
    {
        protected override void ExecuteInternal(GardenLogicContext context, EventData myEventData)
        {
            var eventData = (ViewEventFloorRerollGardenerData)myEventData;
            var floorAI = context.Ai.GetAISubController<FloorAISubController>();
            floorAI.WatchAdToRerollStaffChoice(eventData.floorId, (success) =>
            {
                // On failure the player sees the TryLater error text and an error is logged; a
                // successful result needs no handling here.
                if (!success)
                {
                    MetaManager.instance.view.GetSubView<Miraren.View.SystemTextSubView>().ShowSystemText(I2.Loc.ScriptLocalization.Error.TryLater);
                    SkyDebug.LogError($"[ViewEventFloorRerollGardenerAIHandler].ExecuteInternal Failed to reroll");
                }
            });
        }
    }
}
