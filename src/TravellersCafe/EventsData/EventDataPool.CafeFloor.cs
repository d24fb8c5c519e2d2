/*
 * More EventDataPool factories, here for the cafe floor event types. Each takes its instance from
 * Get<T>, writes every field the type itself declares from its arguments, and returns it. As a
 * result, none of those fields keep a value from before the call. The three parameterless ones at
 * the end fill nothing, because their types declare no fields.
 */
using Miraren.TravellersCafe.Model;
using UnityEngine;

namespace Miraren.TravellersCafe.EventsData
{
    public partial class EventDataPool
    {
        /// <summary>
        /// Both reward arrays are stored by reference, not copied, so the event shows any later
        /// change the caller makes to them.
        /// </summary>
        public ModelEventFairyEggHatchedData GetModelEventFairyEggHatchedData(string decorSlotId, string eggId, LootData.Chest[] rewards, LootData.Chest[] bonusRewards)
        {
            var data = Get<ModelEventFairyEggHatchedData>();
            data.decorSlotId = decorSlotId;
            data.eggId = eggId;
            data.rewards = rewards;
            data.bonusRewards = bonusRewards;
            return data;
        }

        public ModelEventFairyUnlockedData GetModelEventFairyUnlockedData(string fairyId)
        {
            var data = Get<ModelEventFairyUnlockedData>();
            data.fairyId = fairyId;
            return data;
        }

        /// <summary>
        /// Old and new level go in as given, for example 2 and 3 for a single step. Nothing checks
        /// that newLvl is above oldLvl.
        /// </summary>
        public ModelEventFairyUpgradedData GetModelEventFairyUpgradedData(string fairyId, int oldLvl, int newLvl)
        {
            var data = Get<ModelEventFairyUpgradedData>();
            data.fairyId = fairyId;
            data.oldLvl = oldLvl;
            data.newLvl = newLvl;
            return data;
        }

        /// <summary>
        /// The two flags are independent, and all four true/false combinations are stored as
        /// passed.
        /// </summary>
        public ModelEventGuestQueuedData GetModelEventGuestQueuedData(bool isManualPromote, bool isNewGuestQueued)
        {
            var data = Get<ModelEventGuestQueuedData>();
            data.isManualPromote = isManualPromote;
            data.isNewGuestQueued = isNewGuestQueued;
            return data;
        }

        public ModelEventPetUnlockedData GetModelEventPetUnlockedData(string petId, long unlockedUntil)
        {
            var data = Get<ModelEventPetUnlockedData>();
            data.petId = petId;
            data.unlockedUntil = unlockedUntil;
            return data;
        }

        /// <summary>
        /// Returns ModelEventPlayerUsedStaffData, even though the method name has no Data suffix.
        /// </summary>
        public ModelEventPlayerUsedStaffData GetModelEventPlayerUsedStaff(string staffId)
        {
            var data = Get<ModelEventPlayerUsedStaffData>();
            data.staffId = staffId;
            return data;
        }

        public ModelEventSkinEquippedData GetModelEventSkinEquippedData(string staffId, string oldSkinId, string newSkinId)
        {
            var data = Get<ModelEventSkinEquippedData>();
            data.staffId = staffId;
            data.oldSkinId = oldSkinId;
            data.newSkinId = newSkinId;
            return data;
        }

        /// <summary>
        /// Old and new shard counts, for example 4 and 7 after a gain of 3. The difference is left
        /// for the handler to work out.
        /// </summary>
        public ModelEventSkinShardUpdatedData GetModelEventSkinShardUpdatedData(string skinId, int oldValue, int newValue)
        {
            var data = Get<ModelEventSkinShardUpdatedData>();
            data.skinId = skinId;
            data.oldValue = oldValue;
            data.newValue = newValue;
            return data;
        }

        /// <summary>
        /// fromContext is stored as the caller's string, null included.
        /// </summary>
        public ModelEventSkinUnlockedData GetModelEventSkinUnlockedData(string skinId, string fromContext)
        {
            var data = Get<ModelEventSkinUnlockedData>();
            data.skinId = skinId;
            data.fromContext = fromContext;
            return data;
        }

        public ModelEventSkinUpgradedData GetModelEventSkinUpgradedData(string skinId, int oldLvl, int newLvl)
        {
            var data = Get<ModelEventSkinUpgradedData>();
            data.skinId = skinId;
            data.oldLvl = oldLvl;
            data.newLvl = newLvl;
            return data;
        }

        /// <summary>
        /// sellCount is an int passed as given; zero or negative counts are not rejected here.
        /// </summary>
        public ViewEventSanctuaryBarnSellItemRequestedData GetViewEventSanctuaryBarnSellItemRequestedData(string barnItemId, int sellCount)
        {
            var data = Get<ViewEventSanctuaryBarnSellItemRequestedData>();
            data.barnItemId = barnItemId;
            data.sellCount = sellCount;
            return data;
        }

        public ViewEventSanctuaryHatchEggRequestedData GetViewEventSanctuaryHatchEggRequestedData(string decorSlotId)
        {
            var data = Get<ViewEventSanctuaryHatchEggRequestedData>();
            data.decorSlotId = decorSlotId;
            return data;
        }

        /// <summary>
        /// isVerifyBarnFull defaults to true, so a caller must pass false explicitly to turn it
        /// off. flyUpWorldPosition may be null.
        /// </summary>
        public ViewEventSanctuaryMakerClaimItemRequestedData GetViewEventSanctuaryMakerClaimItemRequestedData(string decorSlotId, int craftSlotIndex, Vector2? flyUpWorldPosition, bool isVerifyBarnFull = true)
        {
            var data = Get<ViewEventSanctuaryMakerClaimItemRequestedData>();
            data.decorSlotId = decorSlotId;
            data.craftSlotIndex = craftSlotIndex;
            data.flyUpWorldPosition = flyUpWorldPosition;
            data.isVerifyBarnFull = isVerifyBarnFull;
            return data;
        }

        /// <summary>
        /// Pairs the slot id with the craft item id, both as the caller passed them.
        /// </summary>
        public ViewEventSanctuaryMakerQueueItemRequestedData GetViewEventSanctuaryMakerQueueItemRequestedData(string decorSlotId, string craftItemId)
        {
            var data = Get<ViewEventSanctuaryMakerQueueItemRequestedData>();
            data.decorSlotId = decorSlotId;
            data.craftItemId = craftItemId;
            return data;
        }

        /// <summary>
        /// Same slot and index pair as the claim factory, plus the optional position, but no barn
        /// flag.
        /// </summary>
        public ViewEventSanctuaryMakerSpeedUpRequestedData GetViewEventSanctuaryMakerSpeedUpRequestedData(string decorSlotId, int craftSlotIndex, Vector2? flyUpWorldPosition)
        {
            var data = Get<ViewEventSanctuaryMakerSpeedUpRequestedData>();
            data.decorSlotId = decorSlotId;
            data.craftSlotIndex = craftSlotIndex;
            data.flyUpWorldPosition = flyUpWorldPosition;
            return data;
        }

        /// <summary>
        /// craftSlotIndex is passed as given, with no range check here.
        /// </summary>
        public ViewEventSanctuaryMakerUnlockSlotRequestedData GetViewEventSanctuaryMakerUnlockSlotRequestedData(string decorSlotId, int craftSlotIndex)
        {
            var data = Get<ViewEventSanctuaryMakerUnlockSlotRequestedData>();
            data.decorSlotId = decorSlotId;
            data.craftSlotIndex = craftSlotIndex;
            return data;
        }

        public ViewEventSanctuaryPotGrowItemRequestedData GetViewEventSanctuaryPotGrowItemRequestedData(string decorSlotId, string growItemId)
        {
            var data = Get<ViewEventSanctuaryPotGrowItemRequestedData>();
            data.decorSlotId = decorSlotId;
            data.growItemId = growItemId;
            return data;
        }

        /// <summary>
        /// The costs array is kept by reference alongside the requesting slot id.
        /// </summary>
        public ViewEventSanctuaryRefillIngredientsRequestedData GetViewEventSanctuaryRefillIngredientsRequestedData(LootData.Chest[] costs, string requestDecorSlotId)
        {
            var data = Get<ViewEventSanctuaryRefillIngredientsRequestedData>();
            data.costs = costs;
            data.requestDecorSlotId = requestDecorSlotId;
            return data;
        }

        /// <summary>
        /// breadIndex and bread are each set from the caller's values; nothing here checks that
        /// they refer to the same bread.
        /// </summary>
        public ViewEventStaffFeedBreadData GetViewEventStaffFeedBreadData(string staffId, int breadIndex, Bread bread)
        {
            var data = Get<ViewEventStaffFeedBreadData>();
            data.staffId = staffId;
            data.breadIndex = breadIndex;
            data.bread = bread;
            return data;
        }

        public ViewEventStaffIAPToPromoteData GetViewEventStaffIAPToPromoteData()
        {
            return Get<ViewEventStaffIAPToPromoteData>();
        }

        public ViewEventStaffPromoterAutoPromoteClickedData GetViewEventStaffPromoterAutoPromoteClickedData()
        {
            return Get<ViewEventStaffPromoterAutoPromoteClickedData>();
        }

        public ViewEventStaffWatchAdToPromoteData GetViewEventStaffWatchAdToPromoteData()
        {
            return Get<ViewEventStaffWatchAdToPromoteData>();
        }
    }
}
