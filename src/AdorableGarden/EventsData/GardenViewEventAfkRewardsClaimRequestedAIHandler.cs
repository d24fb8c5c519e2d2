/*
 * Handles a view request to claim AFK gold by casting the event to its AFK claim data and passing
 * its claimState to ClaimAFKGold on the AFK sub-controller, whose callback returns either an error
 * string or the reward.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.View;

namespace Miraren.AdorableGarden.EventsData
{
    public class GardenViewEventAfkRewardsClaimRequestedAIHandler : GardenViewEventAIHandler
    {
        protected override void ExecuteInternal(GardenLogicContext context, EventData myEventData)
        {
            var eventData = (ViewEventAfkRewardsClaimRequestedData)myEventData;
            context.Ai.GetAISubController<AFKGardenAISubController>().ClaimAFKGold(eventData.claimState, (err, reward) =>
            {
                // A non-empty err means the claim failed: the error is shown as critical system
                // text and the reward is not logged.
                if (!string.IsNullOrEmpty(err))
                {
                    MetaManager.instance.view.GetSubView<Miraren.View.SystemTextSubView>().ShowSystemTextCritical(err, -1);
                    return;
                }
                SkyDebug.Log($"[GardenViewEventAfkRewardsClaimRequestedAIHandler].ExecuteInternal Claim Reward: {reward}");
            });
        }
    }
}
