/*
 * Handles the harvest-speed boost prompt: a positive claimState claims the boost through the
 * investor sub-controller, and zero or a negative value dismisses it.
 */
using Miraren.AdorableGarden.AI;

namespace Miraren.AdorableGarden.EventsData
{
    public class GardenViewEventHarvestSpdBoostRequestedAIHandler : GardenViewEventAIHandler
    {
        protected override void ExecuteInternal(GardenLogicContext context, EventData myEventData)
        {
            var eventData = (ViewEventHarvestSpdBoostRequestedData)myEventData;

            var investorGardenAISubController = context.Ai.GetAISubController<InvestorGardenAISubController>();

            // For example, claimState 1 goes to ClaimHarvestSpdBoost, while 0 goes to
            // DismissHarvestSpdBoost with the context.
            if (eventData.claimState > 0)
            {
                investorGardenAISubController.ClaimHarvestSpdBoost(eventData.claimState, (err) =>
                {
                    // A non-empty error is shown as critical system text; only a null or empty
                    // error reaches the success log.
                    if (!string.IsNullOrEmpty(err))
                    {
                        MetaManager.instance.view.GetSubView<Miraren.View.SystemTextSubView>().ShowSystemTextCritical(err);
                        return;
                    }
                    SkyDebug.Log($"[GardenViewEventHarvestSpdBoostRequestedAIHandler].ExecuteInternal Claim success");
                });
            }
            else
            {
                investorGardenAISubController.DismissHarvestSpdBoost(context);
            }
        }
    }
}
