using System;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The garden view's requests for play: quests, boosts, offline gold, the investor, floors,
    /// upgrades and perks.
    /// </summary>
    public partial class GardenGameView
    {
        /// <summary>
        /// The garden model this view shows.
        /// </summary>
        public GardenGame gameModel;
        public Action<ViewEventQuestClaimData> ViewEventQuestClaim;
        public Action<ViewEventBoostDialogOpenData> ViewEventBoostDialogOpen;
        public Action<ViewEventAfkRewardsClaimRequestedData> ViewEventAfkRewardsClaimRequested;
        public Action<ViewEventWatchAdBoostRequestedData> ViewEventWatchAdBoostRequested;
        public Action<ViewEventHarvestSpdBoostRequestedData> ViewEventHarvestSpdBoostRequested;
        public Action<ViewEventMvSpdBoostRequestedData> ViewEventMvSpdBoostRequested;
        public Action<ViewEventInvestorRewardDialogOpenData> ViewEventInvestorRewardDialogOpen;
        public Action<ViewEventInvestorRewardClaimRequestedData> ViewEventInvestorRewardClaimRequested;
        public Action<ViewEventFloorLevelUpRequestedData> ViewEventFloorLevelUpRequested;
        public Action<ViewEventFloorUnlockRequestedData> ViewEventFloorUnlockRequested;
        public Action<ViewEventAutoUpgradeRequestedData> ViewEventAutoUpgradeRequested;
        public Action<ViewEventManualPerkPurchaseRequestedData> ViewEventManualPerkPurchaseRequested;

        /// <summary>
        /// Hands the play view events to the garden's dispatch (GardenViewEventAIHandler.GetAndExecute with
        /// the garden's context).
        /// </summary>
        public void DispatchPlayViewEventsTo(Action<EventData> dispatch)
        {
            ViewEventQuestClaim += data => dispatch(data);
            ViewEventBoostDialogOpen += data => dispatch(data);
            ViewEventAfkRewardsClaimRequested += data => dispatch(data);
            ViewEventWatchAdBoostRequested += data => dispatch(data);
            ViewEventHarvestSpdBoostRequested += data => dispatch(data);
            ViewEventMvSpdBoostRequested += data => dispatch(data);
            ViewEventInvestorRewardDialogOpen += data => dispatch(data);
            ViewEventInvestorRewardClaimRequested += data => dispatch(data);
            ViewEventFloorLevelUpRequested += data => dispatch(data);
            ViewEventFloorUnlockRequested += data => dispatch(data);
            ViewEventAutoUpgradeRequested += data => dispatch(data);
            ViewEventManualPerkPurchaseRequested += data => dispatch(data);
            ViewEventHeartLvlUpRequested += data => dispatch(data);
            ViewEventHouseDecorCatalogUnlockRequested += data => dispatch(data);
        }
    }
}
