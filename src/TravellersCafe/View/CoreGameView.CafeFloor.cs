/*
 * Exposes the view's outgoing events as public Action fields for the game side to subscribe to,
 * with On... methods that raise them, and keeps a keyed store of objects made for the view. Each
 * raiser uses ?.Invoke, so raising an event that has no subscriber does nothing. customObjects
 * holds one GameObject per string key, and lookups ask for a component on that object, not the
 * object itself.
 */
using System.Collections.Generic;
using System;
using Miraren.TravellersCafe.EventsData;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public partial class CoreGameView
    {
        /// <summary>
        /// A unit, or its icon, was tapped.
        /// </summary>
        public Action<ViewEventUnitClickedData> ViewEventUnitClicked;
        /// <summary>
        /// A decor slot, or its icon, was tapped.
        /// </summary>
        public Action<ViewEventDecorClickedData> ViewEventDecorClicked;
        /// <summary>
        /// These fields are null until something subscribes, so code that raises them should use
        /// ?.Invoke, as the methods below do.
        /// </summary>
        public Action<ViewEventCCPAOptOutChangedData> ViewEventCCPAOptOutChanged;
        public Action<ViewEventLoginRewardClaimRequestedData> ViewEventLoginRewardClaimRequested;
        public Action<ViewEventGuidedTaskCompleteRequestedData> ViewEventGuidedTaskCompleteRequested;
        public Action<ViewEventRequestQuestCompleteData> ViewEventRequestQuestComplete;
        public Action<ViewEventSanctuaryBarnSellItemRequestedData> ViewEventSanctuaryBarnSellItemRequested;
        public Action<ViewEventSanctuaryHatchEggRequestedData> ViewEventSanctuaryHatchEggRequested;
        public Action<ViewEventSanctuaryMakerClaimItemRequestedData> ViewEventSanctuaryMakerClaimItemRequested;
        public Action<ViewEventSanctuaryMakerQueueItemRequestedData> ViewEventSanctuaryMakerQueueItemRequested;
        public Action<ViewEventSanctuaryMakerSpeedUpRequestedData> ViewEventSanctuaryMakerSpeedUpRequested;
        public Action<ViewEventSanctuaryMakerUnlockSlotRequestedData> ViewEventSanctuaryMakerUnlockSlotRequested;
        public Action<ViewEventSanctuaryPotGrowItemRequestedData> ViewEventSanctuaryPotGrowItemRequested;
        public Action<ViewEventSanctuaryRefillIngredientsRequestedData> ViewEventSanctuaryRefillIngredientsRequested;
        public Action<ViewEventSpecialGuestStorkGiftRequestedData> ViewEventSpecialGuestStorkGiftRequested;
        public Action<ViewEventStaffWatchAdToPromoteData> ViewEventStaffWatchAdToPromote;

        /// <summary>
        /// Each On... method passes eventData unchanged to the matching Action. With no subscriber,
        /// ?.Invoke turns the call into a no-op instead of a NullReferenceException.
        /// </summary>
        public void OnViewEventGuidedTaskCompleteRequested(ViewEventGuidedTaskCompleteRequestedData eventData) => ViewEventGuidedTaskCompleteRequested?.Invoke(eventData);

        public void OnViewEventRequestQuestComplete(ViewEventRequestQuestCompleteData eventData) => ViewEventRequestQuestComplete?.Invoke(eventData);

        public void OnViewEventSanctuaryBarnSellItemRequested(ViewEventSanctuaryBarnSellItemRequestedData eventData) => ViewEventSanctuaryBarnSellItemRequested?.Invoke(eventData);

        public void OnViewEventSanctuaryMakerClaimItemRequested(ViewEventSanctuaryMakerClaimItemRequestedData eventData) => ViewEventSanctuaryMakerClaimItemRequested?.Invoke(eventData);

        public void OnViewEventSanctuaryMakerQueueItemRequested(ViewEventSanctuaryMakerQueueItemRequestedData eventData) => ViewEventSanctuaryMakerQueueItemRequested?.Invoke(eventData);

        public void OnViewEventSanctuaryMakerSpeedUpRequested(ViewEventSanctuaryMakerSpeedUpRequestedData eventData) => ViewEventSanctuaryMakerSpeedUpRequested?.Invoke(eventData);

        public void OnViewEventSanctuaryMakerUnlockSlotRequested(ViewEventSanctuaryMakerUnlockSlotRequestedData eventData) => ViewEventSanctuaryMakerUnlockSlotRequested?.Invoke(eventData);

        public void OnViewEventSanctuaryPotGrowItemRequested(ViewEventSanctuaryPotGrowItemRequestedData eventData) => ViewEventSanctuaryPotGrowItemRequested?.Invoke(eventData);

        public void OnViewEventSanctuaryRefillIngredientsRequested(ViewEventSanctuaryRefillIngredientsRequestedData eventData) => ViewEventSanctuaryRefillIngredientsRequested?.Invoke(eventData);

        public void OnViewEventSpecialGuestStorkGiftRequested(ViewEventSpecialGuestStorkGiftRequestedData eventData) => ViewEventSpecialGuestStorkGiftRequested?.Invoke(eventData);

        /// <summary>
        /// Where resource counters flying to the HUD are shown.
        /// </summary>
        public Transform resourcesUiParent;

        /// <summary>
        /// readonly fixes the dictionary instance, but its entries still change through
        /// AddCustomObject.
        /// </summary>
        readonly Dictionary<string, GameObject> customObjects = new Dictionary<string, GameObject>();

        /// <summary>
        /// Keeps an object made for the view (e.g. a sender of flying items) under key, in place of an earlier one.
        /// </summary>
        public void AddCustomObject(string key, GameObject obj)
        {
            // Assigning through the indexer overwrites an existing key instead of throwing as Add
            // would. The replaced object is only dropped from the map; this method does not
            // destroy it.
            customObjects[key] = obj;
        }

        /// <summary>
        /// The T on the object kept under key, or null.
        /// </summary>
        public T GetCustomObject<T>(string key) where T : Component
        {
            // Returns null when the key is absent, when the stored object was destroyed (Unity's
            // overloaded != treats it as null) or when it has no T. Example: after
            // AddCustomObject("x", go) and then Destroy(go), GetCustomObject<T>("x") yields null
            // even though the key is still there.
            return customObjects.TryGetValue(key, out GameObject obj) && obj != null ? obj.GetComponent<T>() : null;
        }
    }
}
