/*
 * Fills payloads for live-event views: opening the festival view, AFK claims, merge-board item
 * actions, and pet adoption, feeding, naming and rerolls, plus a few pet and bear model events.
 * Each method gets an instance from Get<T>, copies its arguments into the matching fields and
 * returns it without any checks. Merge-board requests carry the cell as x and y together with the
 * MergeItem, so one payload holds both the position and the item. The file also declares the bear
 * currency-drop payload and part of the owned-pet payload used by the last factories.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Loot;
using Miraren.Numeric;

namespace Miraren.AdorableGarden.EventsData
{
    /// <summary>
    /// Factories of the live events' view event data (festival, merge board, pet event).
    /// </summary>
    public partial class EventDataPool
    {
        public ViewEventFestivalEventViewOpenData GetViewEventFestivalEventViewOpenData(bool isLastChance)
        {
            ViewEventFestivalEventViewOpenData data = Get<ViewEventFestivalEventViewOpenData>();
            data.isLastChance = isLastChance;
            return data;
        }

        public ViewEventFestivalAFKRewardClaimRequestedData GetViewEventFestivalAFKRewardClaimRequestedData()
        {
            return Get<ViewEventFestivalAFKRewardClaimRequestedData>();
        }

        public ViewEventMergeEventViewOpenData GetViewEventMergeEventViewOpenData()
        {
            return Get<ViewEventMergeEventViewOpenData>();
        }

        /// <summary>
        /// orderId is unsigned, so a caller holding an int id has to convert it first, and a
        /// negative int has no valid value here.
        /// </summary>
        public ViewEventMergeOrderCompleteRequestedData GetViewEventMergeOrderCompleteRequestedData(uint orderId)
        {
            ViewEventMergeOrderCompleteRequestedData data = Get<ViewEventMergeOrderCompleteRequestedData>();
            data.orderId = orderId;
            return data;
        }

        /// <summary>
        /// x and y are stored as given and are not checked against any board size. The same x, y,
        /// item pattern repeats in the claim, sell and evolve factories below, each filling a
        /// different payload type.
        /// </summary>
        public ViewEventMergeDeleteItemData GetViewEventMergeDeleteItemRequestedData(int x, int y, MergeItem item)
        {
            ViewEventMergeDeleteItemData data = Get<ViewEventMergeDeleteItemData>();
            data.x = x;
            data.y = y;
            data.item = item;
            return data;
        }

        public ViewEventMergeClaimConsumableData GetViewEventMergeClaimConsumableRequestedData(int x, int y, MergeItem item)
        {
            ViewEventMergeClaimConsumableData data = Get<ViewEventMergeClaimConsumableData>();
            data.x = x;
            data.y = y;
            data.item = item;
            return data;
        }

        public ViewEventMergeSellItemData GetViewEventMergeSellItemRequestedData(int x, int y, MergeItem item)
        {
            ViewEventMergeSellItemData data = Get<ViewEventMergeSellItemData>();
            data.x = x;
            data.y = y;
            data.item = item;
            return data;
        }

        public ViewEventMergeEvolveItemData GetViewEventMergeEvolveItemRequestedData(int x, int y, MergeItem item)
        {
            ViewEventMergeEvolveItemData data = Get<ViewEventMergeEvolveItemData>();
            data.x = x;
            data.y = y;
            data.item = item;
            return data;
        }

        /// <summary>
        /// Stores costSpec together with the usual cell and item, so this is the one merge cell
        /// request that also carries a SpecType.
        /// </summary>
        public ViewEventMergeUnlockBubbleData GetViewEventMergeUnlockBubbleRequestedData(int x, int y, MergeItem item, SpecType costSpec)
        {
            ViewEventMergeUnlockBubbleData data = Get<ViewEventMergeUnlockBubbleData>();
            data.x = x;
            data.y = y;
            data.item = item;
            data.costSpec = costSpec;
            return data;
        }

        /// <summary>
        /// Unlike the other merge requests, this one has no cell coordinates: only the MergeGenItem
        /// and costType are stored.
        /// </summary>
        public ViewEventMergeResetGenCdData GetViewEventMergeResetGenCdRequestedData(MergeGenItem item, SpecType costType)
        {
            ViewEventMergeResetGenCdData data = Get<ViewEventMergeResetGenCdData>();
            data.item = item;
            data.costType = costType;
            return data;
        }

        public ViewEventPetAdoptRequestedData GetViewEventPetAdoptRequestedData()
        {
            return Get<ViewEventPetAdoptRequestedData>();
        }

        public ViewEventPetEvolveRequestedData GetViewEventPetEvolveRequestedData()
        {
            return Get<ViewEventPetEvolveRequestedData>();
        }

        /// <summary>
        /// amt is stored as given and is not checked here.
        /// </summary>
        public ViewEventPetFeedRequestedData GetViewEventPetFeedRequestedData(IdleNum amt)
        {
            ViewEventPetFeedRequestedData data = Get<ViewEventPetFeedRequestedData>();
            data.amt = amt;
            return data;
        }

        /// <summary>
        /// The name is stored exactly as passed: it is not trimmed, length-checked or tested for
        /// null. isEventPet is kept alongside it.
        /// </summary>
        public ViewEventPetNameChangeRequestedData GetViewEventPetNameChangeRequestedData(string templateId, string name, bool isEventPet)
        {
            ViewEventPetNameChangeRequestedData data = Get<ViewEventPetNameChangeRequestedData>();
            data.templateId = templateId;
            data.name = name;
            data.isEventPet = isEventPet;
            return data;
        }

        public ViewEventPetLootChoiceRerollData GetViewEventPetLootChoiceRerollData(string petTemplateId)
        {
            ViewEventPetLootChoiceRerollData data = Get<ViewEventPetLootChoiceRerollData>();
            data.petTemplateId = petTemplateId;
            return data;
        }

        public ViewEventPetBearClickedData GetViewEventPetBearClickedData()
        {
            return Get<ViewEventPetBearClickedData>();
        }

        public ViewEventPetIncubatorOpenedData GetViewEventPetIncubatorOpenedData()
        {
            return Get<ViewEventPetIncubatorOpenedData>();
        }

        /// <summary>
        /// newPetId comes before oldPetId, the reverse of the old/new order used elsewhere, so
        /// passing them in the usual order swaps them. A change at avatar slot 1 from pet A to pet
        /// B is called as (1, B, A).
        /// </summary>
        public ModelEventEquippedPetChangedData GetModelEventEquippedPetChangedData(int avatarIndex, string newPetId, string oldPetId)
        {
            ModelEventEquippedPetChangedData data = Get<ModelEventEquippedPetChangedData>();
            data.avatarIndex = avatarIndex;
            data.newPetId = newPetId;
            data.oldPetId = oldPetId;
            return data;
        }

        /// <summary>
        /// Returns the payload declared below as it comes from Get&lt;T&gt;; that type declares no
        /// fields of its own to fill.
        /// </summary>
        public ModelEventFestBearDropCurrencyData GetModelEventFestBearDropCurrencyData()
        {
            return Get<ModelEventFestBearDropCurrencyData>();
        }

        public ModelEventOwnedPetUpdatedData GetModelEventOwnedPetUpdatedData(string templateId)
        {
            ModelEventOwnedPetUpdatedData data = Get<ModelEventOwnedPetUpdatedData>();
            data.templateId = templateId;
            return data;
        }
    }

    /// <summary>
    /// The festival bear drops its currency.
    /// </summary>
    public class ModelEventFestBearDropCurrencyData : EventData
    {
    }

    public partial class ModelEventOwnedPetUpdatedData
    {
        /// <summary>
        /// The only field this file declares on the owned-pet payload;
        /// GetModelEventOwnedPetUpdatedData above writes it.
        /// </summary>
        public string templateId;
    }
}
