/*
 * Forwards a request to unlock a battle-pass tier with gems to the battle-pass sub-controller,
 * passing the tier index from the event and logging it first; nothing is checked here.
 */
using Miraren.AdorableGarden.AI;

namespace Miraren.AdorableGarden.EventsData
{
    public class GardenViewEventBattlePassUnlockTierAIHandler : GardenViewEventAIHandler
    {
        protected override void ExecuteInternal(GardenLogicContext context, EventData myEventData)
        {
            var eventData = (ViewEventBattlePassUnlockTierData)myEventData;
            SkyDebug.Log($"[GardenViewEventBattlePassUnlockTierAIHandler] Unlock tier with gems: {eventData.tierIndex}");
            context.Ai.GetAISubController<BattlePassGardenAISubController>().UnlockTierWithGems(eventData.tierIndex);
        }
    }
}
