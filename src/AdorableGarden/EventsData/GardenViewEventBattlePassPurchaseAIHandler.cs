/*
 * Forwards a battle-pass purchase request to the battle-pass sub-controller, passing only the
 * isElite flag from the event, and logs that flag first.
 */
using Miraren.AdorableGarden.AI;

namespace Miraren.AdorableGarden.EventsData
{
    public class GardenViewEventBattlePassPurchaseAIHandler : GardenViewEventAIHandler
    {
        protected override void ExecuteInternal(GardenLogicContext context, EventData myEventData)
        {
            var eventData = (ViewEventBattlePassPurchaseData)myEventData;
            SkyDebug.Log($"[GardenViewEventBattlePassPurchaseAIHandler] Purchasing isElite: {eventData.isElite}");
            context.Ai.GetAISubController<BattlePassGardenAISubController>().Purchase(eventData.isElite);
        }
    }
}
