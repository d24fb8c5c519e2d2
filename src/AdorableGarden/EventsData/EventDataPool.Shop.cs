/*
 * Fills payloads for shop, battle-pass, loot-box, offer, daily-streak repair and settings events,
 * along with the requests the view raises for them. Each method takes an instance of one type from
 * the class's generic Get<T>() and writes its arguments into that instance. Lists of loot are kept
 * by reference. Several request getters write no field at all, so the type of the returned object
 * is the whole message. The methods are independent and need no call order.
 */
using System.Collections.Generic;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.EventsData
{
    public partial class EventDataPool
    {
        /// <summary>
        /// The tier index and the premium flag say which track was claimed. The rewards list is
        /// stored by reference, so changing it afterwards alters what listeners read.
        /// </summary>
        public ModelEventBattlePassTierRewardsClaimedData GetModelEventBattlePassTierRewardsClaimedData(int tierIndex, bool isPremium,
            List<LootResult> rewards)
        {
            ModelEventBattlePassTierRewardsClaimedData data = Get<ModelEventBattlePassTierRewardsClaimedData>();
            data.tierIndex = tierIndex;
            data.isPremium = isPremium;
            data.rewards = rewards;
            return data;
        }

        /// <summary>
        /// No field is set, and a listener reads the updated store from elsewhere.
        /// </summary>
        public ModelEventSkyStoreUpdatedData GetModelEventSkyStoreUpdatedData()
        {
            return Get<ModelEventSkyStoreUpdatedData>();
        }

        /// <summary>
        /// The offer id and its loot results are stored together, and the list is kept by
        /// reference.
        /// </summary>
        public ModelEventSkyStorePurchasedData GetModelEventSkyStorePurchasedData(string offerId, List<LootResult> lootResults)
        {
            ModelEventSkyStorePurchasedData data = Get<ModelEventSkyStorePurchasedData>();
            data.offerId = offerId;
            data.lootResults = lootResults;
            return data;
        }

        /// <summary>
        /// The old and new ids are not compared, so equal values still produce a payload.
        /// </summary>
        public ModelEventEndlessOfferChangedData GetModelEventEndlessOfferChangedData(string oldEventId, string newEventId)
        {
            ModelEventEndlessOfferChangedData data = Get<ModelEventEndlessOfferChangedData>();
            data.oldEventId = oldEventId;
            data.newEventId = newEventId;
            return data;
        }

        /// <summary>
        /// The claimed list is stored by reference, and the offer index is not range-checked.
        /// </summary>
        public ModelEventEndlessOfferPurchasedData GetModelEventEndlessOfferPurchasedData(string eventId, int offerIndex,
            List<LootResult> claimed)
        {
            ModelEventEndlessOfferPurchasedData data = Get<ModelEventEndlessOfferPurchasedData>();
            data.eventId = eventId;
            data.offerIndex = offerIndex;
            data.claimed = claimed;
            return data;
        }

        /// <summary>
        /// The keys and rewards are two independent lists with no length rule between them, and
        /// both are kept by reference.
        /// </summary>
        public ModelEventLootBoxOpenedData GetModelEventLootBoxOpenedData(List<LootChest> keys, List<LootChest> rewards)
        {
            ModelEventLootBoxOpenedData data = Get<ModelEventLootBoxOpenedData>();
            data.keys = keys;
            data.rewards = rewards;
            return data;
        }

        public ViewEventItemPressedData GetViewEventItemPressedData(long itemInstanceId)
        {
            ViewEventItemPressedData data = Get<ViewEventItemPressedData>();
            data.itemInstanceId = itemInstanceId;
            return data;
        }

        /// <summary>
        /// The isSingleFlyUp flag is stored next to the item id as given.
        /// </summary>
        public ViewEventItemDropCompleteData GetViewEventItemDropCompleteData(long itemInstanceId, bool isSingleFlyUp)
        {
            ViewEventItemDropCompleteData data = Get<ViewEventItemDropCompleteData>();
            data.itemInstanceId = itemInstanceId;
            data.isSingleFlyUp = isSingleFlyUp;
            return data;
        }

        public ViewEventItemBoxClaimData GetViewEventItemBoxClaimData(string itemBoxId)
        {
            ViewEventItemBoxClaimData data = Get<ViewEventItemBoxClaimData>();
            data.itemBoxId = itemBoxId;
            return data;
        }

        /// <summary>
        /// The keys list is stored by reference. If the same list is later passed to the opened-box
        /// payload above, both payloads point at one list.
        /// </summary>
        public ViewEventLootBoxOpenRequestedData GetViewEventLootBoxOpenRequestedData(List<LootChest> keys)
        {
            ViewEventLootBoxOpenRequestedData data = Get<ViewEventLootBoxOpenRequestedData>();
            data.keys = keys;
            return data;
        }

        public ViewEventSkyStoreUpdateRequestedData GetViewEventSkyStoreUpdateRequestedData()
        {
            ViewEventSkyStoreUpdateRequestedData data = Get<ViewEventSkyStoreUpdateRequestedData>();
            return data;
        }

        /// <summary>
        /// Only the offer id is sent; price and contents are not part of the request.
        /// </summary>
        public ViewEventSkyStorePurchaseRequestedData GetViewEventSkyStorePurchaseRequestedData(string offerId)
        {
            ViewEventSkyStorePurchaseRequestedData data = Get<ViewEventSkyStorePurchaseRequestedData>();
            data.offerId = offerId;
            return data;
        }

        public ViewEventEndlessOfferPurchaseRequestedData GetViewEventEndlessOfferPurchaseRequestedData(int offerIndex)
        {
            ViewEventEndlessOfferPurchaseRequestedData data = Get<ViewEventEndlessOfferPurchaseRequestedData>();
            data.offerIndex = offerIndex;
            return data;
        }

        public ViewEventBattlePassOpenRequestedData GetViewEventBattlePassOpenRequestedData()
        {
            ViewEventBattlePassOpenRequestedData data = Get<ViewEventBattlePassOpenRequestedData>();
            return data;
        }

        public ViewEventBattlePassGuestInviteData GetViewEventBattlePassGuestInviteData()
        {
            ViewEventBattlePassGuestInviteData data = Get<ViewEventBattlePassGuestInviteData>();
            return data;
        }

        /// <summary>
        /// The isElite flag is the only thing that tells apart the two purchase kinds this request
        /// can carry.
        /// </summary>
        public ViewEventBattlePassPurchaseData GetViewEventBattlePassPurchaseData(bool isElite)
        {
            ViewEventBattlePassPurchaseData data = Get<ViewEventBattlePassPurchaseData>();
            data.isElite = isElite;
            return data;
        }

        public ViewEventBattlePassUnlockTierData GetViewEventBattlePassUnlockTierData(int tierIndex)
        {
            ViewEventBattlePassUnlockTierData data = Get<ViewEventBattlePassUnlockTierData>();
            data.tierIndex = tierIndex;
            return data;
        }

        /// <summary>
        /// The tier index and the premium flag are stored unchecked, so an index past the last tier
        /// is passed on unchanged.
        /// </summary>
        public ViewEventBattlePassClaimTierRewardsData GetViewEventBattlePassClaimTierRewardsData(int tierIndex, bool isPremium)
        {
            ViewEventBattlePassClaimTierRewardsData data = Get<ViewEventBattlePassClaimTierRewardsData>();
            data.tierIndex = tierIndex;
            data.isPremium = isPremium;
            return data;
        }

        /// <summary>
        /// Only the task type is carried, without any progress amount.
        /// </summary>
        public ViewEventBattlePassRequestTaskCompleteData GetViewEventBattlePassRequestTaskCompleteData(BPTaskType taskType)
        {
            ViewEventBattlePassRequestTaskCompleteData data = Get<ViewEventBattlePassRequestTaskCompleteData>();
            data.taskType = taskType;
            return data;
        }

        /// <summary>
        /// This getter and the two after it write no field, so the three streak requests differ
        /// only by their type.
        /// </summary>
        public ViewEventDailyStreakRepairRequestedData GetViewEventDailyStreakRepairRequestedData()
        {
            ViewEventDailyStreakRepairRequestedData data = Get<ViewEventDailyStreakRepairRequestedData>();
            return data;
        }

        public ViewEventDailyStreakRepairWithChargeRequestedData GetViewEventDailyStreakRepairWithChargeRequestedData()
        {
            ViewEventDailyStreakRepairWithChargeRequestedData data = Get<ViewEventDailyStreakRepairWithChargeRequestedData>();
            return data;
        }

        public ViewEventDailyStreakStartOverRequestedData GetViewEventDailyStreakStartOverRequestedData()
        {
            ViewEventDailyStreakStartOverRequestedData data = Get<ViewEventDailyStreakStartOverRequestedData>();
            return data;
        }

        /// <summary>
        /// The vibration setting is carried as a plain bool.
        /// </summary>
        public ViewEventVibrationChangedData GetViewEventVibrationChangedData(bool isOn)
        {
            ViewEventVibrationChangedData data = Get<ViewEventVibrationChangedData>();
            data.isOn = isOn;
            return data;
        }

        /// <summary>
        /// Only the floor id is sent, and which gardener results is not part of the request.
        /// </summary>
        public ViewEventFloorRerollGardenerData GetViewEventFloorRerollGardenerData(string floorId)
        {
            ViewEventFloorRerollGardenerData data = Get<ViewEventFloorRerollGardenerData>();
            data.floorId = floorId;
            return data;
        }

        public ModelEventOfferShownData GetModelEventOfferShownData(string offerId)
        {
            ModelEventOfferShownData data = Get<ModelEventOfferShownData>();
            data.offerId = offerId;
            return data;
        }

        /// <summary>
        /// Only the template id is recorded, with no keys or rewards, unlike the opened-box payload
        /// above.
        /// </summary>
        public ModelEventLootBoxOpenedOnlyData GetModelEventLootBoxOpenedOnlyData(string lootboxTemplateId)
        {
            ModelEventLootBoxOpenedOnlyData data = Get<ModelEventLootBoxOpenedOnlyData>();
            data.lootboxTemplateId = lootboxTemplateId;
            return data;
        }
    }
}
