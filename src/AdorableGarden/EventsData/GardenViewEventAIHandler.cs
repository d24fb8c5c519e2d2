/*
 * Routes each view event from the garden screen to the handler registered for its runtime data
 * type, then runs it. GetAndExecute asks GetViewEventAIHandler for a handler. That method looks
 * the data type up in a fixed table and throws for unlisted types. On first use it creates the
 * handler with Activator and caches it, so every later event of that type reuses the same
 * instance. Execute then wraps the subclass's ExecuteInternal between a use-count increment and
 * decrement on the event data. Subclasses override ExecuteInternal and cast the EventData to the
 * one data type they are registered for.
 */
namespace Miraren.AdorableGarden.EventsData
{
    using System;
    using UnityEngine;
    using System.Collections.Generic;
    using Miraren.AdorableGarden.AI;
    using Miraren.AdorableGarden.Model;

    /// <summary>
    /// Base class that view events on the game should define.
    /// This class should be overiden by each event type and should implement the logic of the event
    /// </summary>
    public abstract class GardenViewEventAIHandler : EventHandler
    {
        #region Static

        /// <summary>
        /// Cache of created handlers, keyed by handler type and filled lazily by
        /// GetViewEventAIHandler. Because it is static, one instance serves every event of its type
        /// for the life of the app domain, so any field a handler kept would carry over from one
        /// event to the next.
        /// </summary>
        static Dictionary<Type, GardenViewEventAIHandler> typeToHandler = new Dictionary<Type, GardenViewEventAIHandler>();
        /// <summary>
        /// Dispatch table from event data type to handler type. Lookup uses the exact runtime type,
        /// so a class derived from a listed data type does not match and is rejected. A new view
        /// event needs an entry here. Its handler type needs a public parameterless constructor for
        /// Activator.CreateInstance and must derive from this class, otherwise the as-cast yields
        /// null, that null is cached, and Execute on it throws NullReferenceException.
        /// </summary>
        static Dictionary<Type, Type> dataTypeToHandlerType = new Dictionary<Type, Type>
        {
            { typeof(ViewEventCCPAOptOutChangedData), typeof(GardenViewEventCCPAOptOutChangedAIHandler) },
            { typeof(ViewEventVibrationChangedData), typeof(GardenViewEventVibrationChangedAIHandler) },
            { typeof(ViewEventNameChangeRequestedData), typeof(GardenViewEventNameChangeRequestedAIHandler) },
            { typeof(ViewEventUnitClickedData), typeof(GardenViewEventUnitClickedAIHandler) },
            { typeof(ViewEventAfkRewardsClaimRequestedData), typeof(GardenViewEventAfkRewardsClaimRequestedAIHandler) },
            { typeof(ViewEventHeartLvlUpRequestedData), typeof(GardenViewEventHeartLvlUpRequestedAIHandler) },
            { typeof(ViewEventFloorUnlockRequestedData), typeof(ViewEventFloorUnlockRequestedAIHandler) },
            { typeof(ViewEventFloorLevelUpRequestedData), typeof(ViewEventFloorLevelUpRequestedAIHandler) },
            { typeof(ViewEventAutoUpgradeRequestedData), typeof(ViewEventAutoUpgradeRequestedAIHandler) },
            { typeof(ViewEventFloorRerollGardenerData), typeof(ViewEventFloorRerollGardenerAIHandler) },
            { typeof(ViewEventItemDropCompleteData), typeof(GardenViewEventItemDropCompleteAIHandler) },
            { typeof(ViewEventItemBoxClaimData), typeof(GardenViewEventItemBoxClaimAIHandler) },
            { typeof(ViewEventItemPressedData), typeof(GardenViewEventItemPressedAIHandler) },
            { typeof(ViewEventWatchAdBoostRequestedData), typeof(GardenViewEventWatchAdBoostRequestedAIHandler) },
            { typeof(ViewEventInvestorRewardDialogOpenData), typeof(GardenViewEventInvestorRewardDialogOpenAIHandler) },
            { typeof(ViewEventInvestorRewardClaimRequestedData), typeof(GardenViewEventInvestorRewardClaimRequestedAIHandler) },
            { typeof(ViewEventBoostDialogOpenData), typeof(GardenViewEventBoostDialogOpenAIHandler) },
            { typeof(ViewEventMvSpdBoostRequestedData), typeof(GardenViewEventMvSpdBoostRequestedAIHandler) },
            { typeof(ViewEventHarvestSpdBoostRequestedData), typeof(GardenViewEventHarvestSpdBoostRequestedAIHandler) },
            { typeof(ViewEventWaitForStoryDialogOpenData), typeof(GardenViewEventWaitForStoryDialogOpenAIHandler) },
            { typeof(ViewEventGardenPrestigeRequestedData), typeof(GardenViewEventGardenPrestigeRequestedAIHandler) },
            { typeof(ViewEventQuestClaimData), typeof(GardenViewEventQuestClaimAIHandler) },
            { typeof(ViewEventGearLvlUpRequestedData), typeof(GardenViewEventGearLvlUpRequestedAIHandler) },
            { typeof(ViewEventBlueprintCraftRequestedData), typeof(GardenViewEventBlueprintCraftRequestedAIHandler) },
            { typeof(ViewEventLootBoxOpenRequestedData), typeof(GardenViewEventLootBoxOpenRequestedAIHandler) },
            { typeof(ViewEventGuaranteedKeysClaimClickedData), typeof(GardenViewEventGuaranteedKeysClaimClickedAIHandler) },
            { typeof(ViewEventSkyStoreUpdateRequestedData), typeof(GardenViewEventSkyStoreUpdateRequestedAIHandler) },
            { typeof(ViewEventSkyStorePurchaseRequestedData), typeof(GardenViewEventSkyStorePurchaseRequestedAIHandler) },
            { typeof(ViewEventHouseDecorCatalogUnlockRequestedData), typeof(GardenViewEventHouseDecorCatalogUnlockRequestedAIHandler) },
            { typeof(ViewEventNeighborInviteRequestedData), typeof(GardenViewEventNeighborInviteRequestedAIHandler) },
            { typeof(ViewEventNeighborRerollRequestedData), typeof(GardenViewEventNeighborRerollRequestedAIHandler) },
            { typeof(ViewEventNeighborExtendInviteData), typeof(GardenViewEventNeighborExtendInviteAIHandler) },
            { typeof(ViewEventNeighborSkipExtendInviteData), typeof(GardenViewEventNeighborSkipExtendInviteAIHandler) },
            { typeof(ViewEventOutfitLevelUpRequestedData), typeof(GardenViewEventOutfitLevelUpRequestedAIHandler) },
            { typeof(ViewEventManualPerkPurchaseRequestedData), typeof(GardenViewEventManualPerkPurchaseRequestedAIHandler) },
            { typeof(ViewEventBattlePassOpenRequestedData), typeof(GardenViewEventBattlePassOpenRequestedAIHandler) },
            { typeof(ViewEventBattlePassClaimTierRewardsData), typeof(GardenViewEventBattlePassClaimTierRewardsAIHandler) },
            { typeof(ViewEventBattlePassRequestTaskCompleteData), typeof(GardenViewEventBattlePassRequestTaskCompleteAIHandler) },
            { typeof(ViewEventBattlePassUnlockTierData), typeof(GardenViewEventBattlePassUnlockTierAIHandler) },
            { typeof(ViewEventBattlePassPurchaseData), typeof(GardenViewEventBattlePassPurchaseAIHandler) },
            { typeof(ViewEventBattlePassGuestInviteData), typeof(GardenViewEventBattlePassGuestInviteAIHandler) },
            { typeof(ViewEventEndlessOfferPurchaseRequestedData), typeof(GardenViewEventEndlessOfferPurchaseRequestedAIHandler) },
            { typeof(ViewEventDecorSeriesPurchaseRequestedData), typeof(GardenViewEventDecorSeriesPurchaseRequestedAIHandler) },
            { typeof(ViewEventPetFeedRequestedData), typeof(GardenViewEventPetFeedRequestedAIHandler) },
            { typeof(ViewEventPetIncubatorOpenedData), typeof(GardenViewEventPetIncubatorOpenedAIHandler) },
            { typeof(ViewEventPetAdoptRequestedData), typeof(GardenViewEventPetAdoptRequestedAIHandler) },
            { typeof(ViewEventPetEvolveRequestedData), typeof(GardenViewEventPetEvolveRequestedAIHandler) },
            { typeof(ViewEventPetNameChangeRequestedData), typeof(GardenViewEventPetNameChangeRequestedAIHandler) },
            { typeof(ViewEventPetLootChoiceRerollData), typeof(GardenViewEventPetLootChoiceRerollAIHandler) },
            { typeof(ViewEventPetBearClickedData), typeof(GardenViewEventPetBearClickedAIHandler) },
            { typeof(ViewEventDailyStreakRepairRequestedData), typeof(GardenViewEventDailyStreakRepairRequestedAIHandler) },
            { typeof(ViewEventDailyStreakStartOverRequestedData), typeof(GardenViewEventDailyStreakStartOverRequestedAIHandler) },
            { typeof(ViewEventDailyStreakRepairWithChargeRequestedData), typeof(GardenViewEventDailyStreakRepairWithChargeRequestedAIHandler) },
        };
        /// <summary>
        /// Whether the dispatch table lists this exact event data type.
        /// </summary>
        public static bool IsHandled(Type eventDataType)
        {
            // A null type makes ContainsKey throw ArgumentNullException rather than return false.
            return dataTypeToHandlerType.ContainsKey(eventDataType);
        }
        /// <summary>
        /// Returns the shared handler for the event's data type, creating it on first request. For
        /// example, the first ViewEventUnitClickedData builds a GardenViewEventUnitClickedAIHandler
        /// and stores it under that handler type, and the second reuses it without another
        /// Activator call. A null eventData throws on GetType before any lookup.
        /// </summary>
        public static GardenViewEventAIHandler GetViewEventAIHandler(EventData eventData)
        {
            Type handlerType = null;
            var eventDataType = eventData.GetType();
            if (dataTypeToHandlerType.ContainsKey(eventDataType))
            {
                handlerType = dataTypeToHandlerType[eventDataType];
            }
            else
            {
                // Unlisted data types fail here with a UnityException naming the type instead of
                // returning a handler.
                throw new UnityException("Unsupported eventData Type: " + eventData.GetType());
            }

            // The cache is keyed by handler type, not data type, so two data types mapped to the
            // same handler type would share one instance.
            if (!typeToHandler.ContainsKey(handlerType))
            {
                var handler = Activator.CreateInstance(handlerType) as GardenViewEventAIHandler;
                typeToHandler.Add(handlerType, handler);
            }

            return typeToHandler[handlerType];
        }

        /// <summary>
        /// Single entry point for callers: resolve, then run. A UnityException for an unlisted type
        /// propagates out of here before anything executes.
        /// </summary>
        public static void GetAndExecute(GardenLogicContext context, EventData eventData)
        {
            var handler = GetViewEventAIHandler(eventData);

            handler.Execute(context, eventData);
        }

        #endregion

        /// <summary>
        /// Raises the event data's use count for exactly the span of ExecuteInternal. Handlers such
        /// as the name change request hand work to a callback; if that callback runs later, the
        /// count has already been lowered by then.
        /// </summary>
        public void Execute(GardenLogicContext context, EventData eventData)
        {
            eventData.IncUseCount();
            ExecuteInternal(context, eventData);
            eventData.DecUseCount();
        }

        /// <summary>
        /// Does nothing by default, so a listed handler that does not override it accepts the event
        /// with no effect.
        /// </summary>
        protected virtual void ExecuteInternal(GardenLogicContext context, EventData eventData)
        {
        }
    }
}
