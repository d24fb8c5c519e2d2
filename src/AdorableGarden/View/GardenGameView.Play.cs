/*
 * Declares the garden view's outgoing request hooks for play actions, one public Action field for
 * each kind of request, each carrying its own event-data type. Code that holds the view raises a
 * hook when the player asks for something, and whatever has subscribed to that hook handles the
 * request.
 */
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
        /// <summary>
        /// These are plain public fields rather than events, so any holder can raise them or
        /// replace them outright. Subscribers should use += so they don't drop another listener,
        /// and a raiser should allow for null, which means nothing is listening.
        /// </summary>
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
        /// <summary>
        /// Perk purchases come in through this hook; automatic upgrades come in through the
        /// separate ViewEventAutoUpgradeRequested above.
        /// </summary>
        public Action<ViewEventManualPerkPurchaseRequestedData> ViewEventManualPerkPurchaseRequested;
    }
}
