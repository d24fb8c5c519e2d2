/*
 * Factory methods on EventDataPool for the cafe's core model and view events. Each one takes an
 * instance of the requested type from the pool's Get<T>, writes its arguments into the matching
 * fields and returns it. Callers can therefore build an event payload in one call. The methods
 * without parameters set nothing and return the instance as Get<T> supplies it.
 */
using System.Collections.Generic;
using Miraren.TravellersCafe.Model;

namespace Miraren.TravellersCafe.EventsData
{
    public partial class EventDataPool
    {
        /// <summary>
        /// The DecorSlot reference and the ad flag are stored exactly as the caller passed them.
        /// </summary>
        public ViewEventDecorTipsClaimData GetViewEventDecorTipsClaimData(DecorSlot decorSlot, bool isWatchedAd)
        {
            var data = Get<ViewEventDecorTipsClaimData>();
            data.decorSlot = decorSlot;
            data.isWatchedAd = isWatchedAd;
            return data;
        }

        public ModelEventRoomUnlockedData GetModelEventRoomUnlockedData(string roomTemplateId)
        {
            var data = Get<ModelEventRoomUnlockedData>();
            data.roomTemplateId = roomTemplateId;
            return data;
        }

        /// <summary>
        /// Keeps both the replaced offer set and the new one, each stored as passed, null included.
        /// </summary>
        public ModelEventPopupOfferUpdatedData GetModelEventPopupOfferUpdatedData(SkySpecialOfferSetBase oldOfferSet, SkySpecialOfferSetBase newOfferSet)
        {
            var data = Get<ModelEventPopupOfferUpdatedData>();
            data.oldOfferSet = oldOfferSet;
            data.newOfferSet = newOfferSet;
            return data;
        }

        /// <summary>
        /// The list is stored by reference, not copied, so later changes to the caller's list show
        /// in the event.
        /// </summary>
        public ModelEventPermanentOffersUpdatedData GetModelEventPermanentOffersUpdatedData(List<SkySpecialOfferSetBase> permanentOffers)
        {
            var data = Get<ModelEventPermanentOffersUpdatedData>();
            data.permanentOffers = permanentOffers;
            return data;
        }

        /// <summary>
        /// Four values are written in the order given. The store variant below has no
        /// isAutoShowLootGain.
        /// </summary>
        public ViewEventLiveEventOfferPurchaseData GetViewEventLiveEventOfferPurchaseData(string offerId, bool isWatchAd, bool isAutoShowLootGain, bool isLastChance)
        {
            var data = Get<ViewEventLiveEventOfferPurchaseData>();
            data.offerId = offerId;
            data.isWatchAd = isWatchAd;
            data.isAutoShowLootGain = isAutoShowLootGain;
            data.isLastChance = isLastChance;
            return data;
        }

        public ViewEventLiveEventStorePurchaseData GetViewEventLiveEventStorePurchaseData(string offerId, bool isWatchAd, bool isLastChance)
        {
            var data = Get<ViewEventLiveEventStorePurchaseData>();
            data.offerId = offerId;
            data.isWatchAd = isWatchAd;
            data.isLastChance = isLastChance;
            return data;
        }

        public ViewEventCCPAOptOutChangedData GetViewEventCCPAOptOutChangedData(bool isOptOut)
        {
            var data = Get<ViewEventCCPAOptOutChangedData>();
            data.isOptOut = isOptOut;
            return data;
        }

        public ViewEventLoginRewardClaimRequestedData GetViewEventLoginRewardClaimRequestedData(string loginRewardId, int rewardIndex)
        {
            var data = Get<ViewEventLoginRewardClaimRequestedData>();
            data.loginRewardId = loginRewardId;
            data.rewardIndex = rewardIndex;
            return data;
        }

        public ViewEventGuidedTaskCompleteRequestedData GetViewEventGuidedTaskCompleteRequestedData(GuidedTask guidedTask)
        {
            var data = Get<ViewEventGuidedTaskCompleteRequestedData>();
            data.guidedTask = guidedTask;
            return data;
        }

        /// <summary>
        /// isWatchAd defaults to false, so a caller that names only the offer gets isWatchAd false.
        /// </summary>
        public ViewEventGeneralStorePurchaseRequestedData GetViewEventGeneralStorePurchaseRequestedData(string offerId, bool isWatchAd = false)
        {
            var data = Get<ViewEventGeneralStorePurchaseRequestedData>();
            data.offerId = offerId;
            data.isWatchAd = isWatchAd;
            return data;
        }

        public ViewEventRequestQuestCompleteData GetViewEventRequestQuestCompleteData(QuestType questType)
        {
            var data = Get<ViewEventRequestQuestCompleteData>();
            data.questType = questType;
            return data;
        }

        /// <summary>
        /// The room unlock request (GetViewEventUnlockRoomClickedData).
        /// </summary>
        public ViewEventUnlockRoomClickedData GetViewEventUnlockRoomData(string roomTemplateId) => GetViewEventUnlockRoomClickedData(roomTemplateId);

        /// <summary>
        /// GetViewEventUnlockRoomData forwards here, so both names give the same filled type.
        /// </summary>
        public ViewEventUnlockRoomClickedData GetViewEventUnlockRoomClickedData(string roomTemplateId)
        {
            var data = Get<ViewEventUnlockRoomClickedData>();
            data.roomTemplateId = roomTemplateId;
            return data;
        }

        /// <summary>
        /// Same shape as the pressed factory below; only the returned type differs.
        /// </summary>
        public ViewEventItemClickedData GetViewEventItemClickedData(Item item)
        {
            var data = Get<ViewEventItemClickedData>();
            data.item = item;
            return data;
        }

        public ViewEventItemPressedData GetViewEventItemPressedData(Item item)
        {
            var data = Get<ViewEventItemPressedData>();
            data.item = item;
            return data;
        }

        /// <summary>
        /// Sets no fields; the type itself is the request.
        /// </summary>
        public ViewEventDecorUpgradeButtonClickedData GetViewEventDecorUpgradeButtonClickedData()
        {
            var data = Get<ViewEventDecorUpgradeButtonClickedData>();
            return data;
        }

        public ViewEventSpecialGuestStorkGiftRequestedData GetViewEventSpecialGuestStorkGiftRequestedData()
        {
            var data = Get<ViewEventSpecialGuestStorkGiftRequestedData>();
            return data;
        }

        /// <summary>
        /// isElite is the only field set here.
        /// </summary>
        public ViewEventBattlePassPurchaseData GetViewEventBattlePassPurchaseData(bool isElite)
        {
            var data = Get<ViewEventBattlePassPurchaseData>();
            data.isElite = isElite;
            return data;
        }

        public ViewEventBattlePassOpenRequestedData GetViewEventBattlePassOpenRequestedData()
        {
            var data = Get<ViewEventBattlePassOpenRequestedData>();
            return data;
        }

        /// <summary>
        /// tierIndex and isPremium are taken as given, with no range check on the index here.
        /// </summary>
        public ViewEventBattlePassClaimTierRewardsData GetViewEventBattlePassClaimTierRewardsData(int tierIndex, bool isPremium)
        {
            var data = Get<ViewEventBattlePassClaimTierRewardsData>();
            data.tierIndex = tierIndex;
            data.isPremium = isPremium;
            return data;
        }

        public ViewEventBattlePassUnlockTierData GetViewEventBattlePassUnlockTierData(int tierToUnlock)
        {
            var data = Get<ViewEventBattlePassUnlockTierData>();
            data.tierToUnlock = tierToUnlock;
            return data;
        }

        public ModelEventItemRemovedData GetModelEventItemRemovedData(Item item, Room room)
        {
            var data = Get<ModelEventItemRemovedData>();
            data.item = item;
            data.room = room;
            return data;
        }

        /// <summary>
        /// Adds originator, a TemplateObject, to the item and room that the removal factory above
        /// also carries.
        /// </summary>
        public ModelEventItemDroppedData GetModelEventItemDroppedData(Item item, Room room, TemplateObject originator)
        {
            var data = Get<ModelEventItemDroppedData>();
            data.item = item;
            data.room = room;
            data.originator = originator;
            return data;
        }

        /// <summary>
        /// The array is stored by reference, so one event can cover several items, and later writes
        /// to the caller's array show in it.
        /// </summary>
        public ModelEventItemPickedUpData GetModelEventItemPickedUpData(Item[] items)
        {
            var data = Get<ModelEventItemPickedUpData>();
            data.items = items;
            return data;
        }

        public ModelEventDecorUpdatedData GetModelEventDecorUpdatedData(DecorSlot decorSlot, Room room)
        {
            var data = Get<ModelEventDecorUpdatedData>();
            data.decorSlot = decorSlot;
            data.room = room;
            return data;
        }
    }
}
