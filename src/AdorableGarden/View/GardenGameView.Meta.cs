/*
 * Declares the view events for item drops, loot boxes, the endless offer, the battle pass, the
 * daily streak, vibration and gardener rerolls on GardenGameView.
 */
using System;
using Miraren.AdorableGarden.EventsData;

namespace Miraren.AdorableGarden.View
{
    public partial class GardenGameView
    {
        /// <summary>
        /// The event is named ViewEventItemDropCompleted but carries ViewEventItemDropCompleteData.
        /// </summary>
        public Action<ViewEventItemDropCompleteData> ViewEventItemDropCompleted;
        public Action<ViewEventLootBoxOpenRequestedData> ViewEventLootBoxOpenRequested;
        /// <summary>
        /// A request raised here is separate from the model's purchase event, which the offer views
        /// listen to.
        /// </summary>
        public Action<ViewEventEndlessOfferPurchaseRequestedData> ViewEventEndlessOfferPurchaseRequested;
        public Action<ViewEventBattlePassOpenRequestedData> ViewEventBattlePassOpenRequested;
        public Action<ViewEventBattlePassGuestInviteData> ViewEventBattlePassGuestInvite;
        public Action<ViewEventBattlePassPurchaseData> ViewEventBattlePassPurchase;
        public Action<ViewEventBattlePassUnlockTierData> ViewEventBattlePassUnlockTier;
        public Action<ViewEventBattlePassClaimTierRewardsData> ViewEventBattlePassClaimTierRewards;
        public Action<ViewEventBattlePassRequestTaskCompleteData> ViewEventBattlePassRequestTaskComplete;
        /// <summary>
        /// There are three separate streak requests: repair, repair with a charge, and starting
        /// over.
        /// </summary>
        public Action<ViewEventDailyStreakRepairRequestedData> ViewEventDailyStreakRepairRequested;
        public Action<ViewEventDailyStreakRepairWithChargeRequestedData> ViewEventDailyStreakRepairWithChargeRequested;
        public Action<ViewEventDailyStreakStartOverRequestedData> ViewEventDailyStreakStartOverRequested;
        /// <summary>
        /// Raised when the vibration setting changes; handlers get the new state from the data
        /// object.
        /// </summary>
        public Action<ViewEventVibrationChangedData> ViewEventVibrationChanged;
        public Action<ViewEventFloorRerollGardenerData> ViewEventFloorRerollGardener;
    }
}
