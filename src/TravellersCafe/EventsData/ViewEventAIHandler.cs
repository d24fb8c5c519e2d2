/*
 * Maps view event data to the AI handler that applies it, and keeps one shared handler instance
 * per handler type. The lookup first tries the exact runtime data type in the registration table.
 * Failing that, it falls back to decor-click data, where the clicked slot's template id picks the
 * handler type. Any other data type throws. Instances are built by reflection the first time they
 * are asked for and reused on every later request. Execute wraps the overridable ExecuteInternal
 * between a raise and a drop of the event data's use count.
 */
using Miraren.TravellersCafe.AI;
using System;
using System.Collections.Generic;
using UnityEngine;
using Miraren.TravellersCafe.Model;
using Miraren;
using Miraren.Analytics;
using Miraren.TravellersCafe.Template;
using Miraren.Numeric;
using Miraren.TravellersCafe.Core;
using Miraren.UI.MetaUI;

namespace Miraren.TravellersCafe.EventsData
{
    public abstract class ViewEventAIHandler : EventHandler
    {
        /// <summary>
        /// Cache of handler instances keyed by handler type. Events that resolve to the same
        /// handler type share one instance; for example, all three camp tent slot ids get the same
        /// ViewEventDecorCampTentClickedAIHandler.
        /// </summary>
        static Dictionary<Type, ViewEventAIHandler> typeToHandler = new Dictionary<Type, ViewEventAIHandler>();

        /// <summary>
        /// Resolves the data to a handler type, then returns the cached instance. For example,
        /// ViewEventRoomScrollData maps to ViewEventRoomScrollAIHandler, which is created on the
        /// first call and returned from the cache after that.
        /// </summary>
        public static ViewEventAIHandler GetViewEventAIHandler(EventData eventData)
        {
            Type handlerType = null;
            Type type = eventData.GetType();
            // Only an exact type match counts here, because the key is the runtime type. A
            // subclass of a registered data type is not found and falls through to the checks
            // below.
            if (dataTypeToHandlerType.ContainsKey(type))
            {
                handlerType = dataTypeToHandlerType[type];
            }
            else if (eventData is ViewEventDecorClickedData)
            {
                //special case for common solve
                handlerType = ViewEventDecorClickedAIHandler.GetViewEventDecorClickedAIHandlerType((ViewEventDecorClickedData)eventData);
            }
            else
            {
                // Data that is neither registered nor decor-click data raises UnityException, so
                // callers never receive a null handler from this path.
                throw new UnityException($"Unsupported eventData Type: {eventData.GetType()}");
            }

            // Activator needs the handler type to have a public parameterless constructor and to
            // derive from ViewEventAIHandler; otherwise the as-cast yields null and null is what
            // gets cached.
            if (!typeToHandler.ContainsKey(handlerType))
            {
                var h = Activator.CreateInstance(handlerType) as ViewEventAIHandler;
                typeToHandler.Add(handlerType, h);
            }

            return typeToHandler[handlerType];
        }

        //////////////////////////////////////////////////////////////////////////
        //[Add Here]
        static Dictionary<Type, Type> dataTypeToHandlerType = new Dictionary<Type, Type> {
				{ typeof(ViewEventCCPAOptOutChangedData), typeof(ViewEventCCPAOptOutChangedAIHandler) },
				{ typeof(ViewEventPromoteClickedData), typeof(ViewEventPromoteClickedAIHandler) },
				{ typeof(ViewEventLoginRewardClaimRequestedData), typeof(ViewEventLoginRewardClaimRequestedAIHandler) },
				{ typeof(ViewEventGuidedTaskCompleteRequestedData), typeof(ViewEventGuidedTaskCompleteRequestedAIHandler) },
				{ typeof(ViewEventGeneralStorePurchaseRequestedData), typeof(ViewEventGeneralStorePurchaseRequestedAIHandler) },
				{ typeof(ViewEventSpecialOfferSeenData), typeof(ViewEventSpecialOfferSeenAIHandler) },
				{ typeof(ViewEventRequestQuestCompleteData), typeof(ViewEventRequestQuestCompletedAIHandler) },
				{ typeof(ViewEventUnlockRoomClickedData), typeof(ViewEventUnlockRoomClickedAIHandler) },
				{ typeof(ViewEventRoomScrollData), typeof(ViewEventRoomScrollAIHandler) },
				{ typeof(ViewEventItemClickedData), typeof(ViewEventItemClickedAIHandler) },
				{ typeof(ViewEventItemPressedData), typeof(ViewEventItemPressedAIHandler) },
				{ typeof(ViewEventSellResourceData), typeof(ViewEventSellResourceAIHandler) },
				{ typeof(ViewEventRecipeUnlockRequestedData), typeof(ViewEventRecipeUnlockRequestedAIHandler) },
				{ typeof(ViewEventDecorTipsClaimData), typeof(ViewEventDecorTipsClaimAIHandler) },
				{ typeof(ViewEventDecorUpgradeButtonClickedData), typeof(ViewEventDecorUpgradeButtonClickedAIHandler) },
				{ typeof(ViewEventUnitClickedData), typeof(ViewEventUnitClickedAIHandler) },
				{ typeof(ViewEventStaffUnlockedData), typeof(ViewEventStaffUnlockedAIHandler) },
				{ typeof(ViewEventStaffFeedBreadData), typeof(ViewEventStaffFeedBreadAIHandler) },
				{ typeof(ViewEventStaffPromoterAutoPromoteClickedData), typeof(ViewEventStaffPromoterAutoPromoteClickedAIHandler) },
				{ typeof(ViewEventStaffWatchAdToPromoteData), typeof(ViewEventStaffWatchAdToPromoteAIHandler) },
				{ typeof(ViewEventStaffIAPToPromoteData), typeof(ViewEventStaffIAPToPromoteAIHandler) },
				{ typeof(ViewEventUnlockStaffClickedData), typeof(ViewEventUnlockStaffClickedAIHandler) },
				{ typeof(ViewEventSpecialGuestStorkGiftRequestedData), typeof(ViewEventSpecialGuestStorkGiftRequestedAIHandler) },
				{ typeof(ViewEventSanctuaryBarnSellItemRequestedData), typeof(ViewEventSanctuaryBarnSellItemRequestedAIHandler) },
				{ typeof(ViewEventSanctuaryPotGrowItemRequestedData), typeof(ViewEventSanctuaryPotGrowItemRequestedAIHandler) },
				{ typeof(ViewEventSanctuaryMakerClaimItemRequestedData), typeof(ViewEventSanctuaryMakerClaimItemRequestedAIHandler) },
				{ typeof(ViewEventSanctuaryMakerQueueItemRequestedData), typeof(ViewEventSanctuaryMakerQueueItemRequestedAIHandler) },
				{ typeof(ViewEventSanctuaryMakerUnlockSlotRequestedData), typeof(ViewEventSanctuaryMakerUnlockSlotRequestedAIHandler) },
				{ typeof(ViewEventSanctuaryMakerSpeedUpRequestedData), typeof(ViewEventSanctuaryMakerSpeedUpRequestedAIHandler) },
				{ typeof(ViewEventSanctuaryRefillIngredientsRequestedData), typeof(ViewEventSanctuaryRefillIngredientsRequestedAIHandler) },
				{ typeof(ViewEventSanctuaryHatchEggRequestedData), typeof(ViewEventSanctuaryHatchEggRequestedAIHandler) },
				{ typeof(ViewEventBattlePassPurchaseData), typeof(ViewEventBattlePassPurchaseAIHandler) },
				{ typeof(ViewEventBattlePassOpenRequestedData), typeof(ViewEventBattlePassOpenRequestedAIHandler) },
				{ typeof(ViewEventBattlePassClaimTierRewardsData), typeof(ViewEventBattlePassClaimTierRewardsAIHandler) },
				{ typeof(ViewEventBattlePassUnlockTierData), typeof(ViewEventBattlePassUnlockTierAIHandler) },
				{ typeof(ViewEventLiveEventOfferPurchaseData), typeof(ViewEventLiveEventOfferPurchaseAIHandler) },
				{ typeof(ViewEventLiveEventStorePurchaseData), typeof(ViewEventLiveEventStorePurchaseAIHandler) },
				{ typeof(ViewEventLiveEventNotificationClickedData), typeof(ViewEventLiveEventNotificationClickedAIHandler) }
        };
        //[Add Here]
        //////////////////////////////////////////////////////////////////////////

        public void Execute(AI.GameLogicContext context, EventData eventData)
        {
            // The use count goes up before ExecuteInternal and down after it. No try/finally
            // surrounds the call, so an exception thrown inside leaves the count raised.
            eventData.IncUseCount();
            ExecuteInternal(context, eventData);
            eventData.DecUseCount();
        }

        /// <summary>
        /// The base version does nothing. Concrete handlers override it to act on the game context;
        /// they receive the data as plain EventData and cast it to their own data type.
        /// </summary>
        protected virtual void ExecuteInternal(AI.GameLogicContext context, EventData eventData)
        {
        }
    }
}
