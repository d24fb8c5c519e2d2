/*
 * Ties model event data to the view code that plays it. A fixed table maps each event data type to
 * a handler class. GetModelEventViewHandler creates one shared instance per handler class the
 * first time it is asked for, and returns that same instance afterwards. Play wraps every
 * subclass's PlayInternal coroutine so that the event data's use count stays raised while the view
 * plays it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.View;

namespace Miraren.TravellersCafe.EventsData
{
    public abstract partial class ModelEventViewHandler : EventHandler
    {
        /// <summary>
        /// Lookup uses the exact runtime type, so a subclass of a listed data type finds no
        /// handler. Each listed handler is built through Activator, which needs a public
        /// parameterless constructor. A new event type gets no view handling until it is added
        /// here.
        /// </summary>
        private static Dictionary<Type, Type> eventDataTypeToConstructor = new Dictionary<Type, Type>
        {
            {typeof(ModelEventUnitStateChangedData), typeof(ModelEventUnitStateChangedViewHandler)},
            {typeof(ModelEventUnitMovedData), typeof(ModelEventUnitMovedViewHandler)},
            {typeof(ModelEventUnitExitedData), typeof(ModelEventUnitExitedViewHandler)},
            {typeof(ModelEventUnitEnteredData), typeof(ModelEventUnitEnteredViewHandler)},

            {typeof(ModelEventStaffGainedXPData), typeof(ModelEventStaffGainedXpViewHandler)},
            {typeof(ModelEventStaffUnlockedData), typeof(ModelEventStaffUnlockedViewHandler)},
            {typeof(ModelEventNewGuestServedData), typeof(ModelEventNewGuestServedViewHandler)},

            {typeof(ModelEventSkinShardUpdatedData), typeof(ModelEventSkinShardsUpdatedViewHandler)},
            {typeof(ModelEventSkinUnlockedData), typeof(ModelEventSkinUnlockedViewHandler)},
            {typeof(ModelEventSkinUpgradedData), typeof(ModelEventSkinUpgradedViewHandler)},
            {typeof(ModelEventSkinEquippedData), typeof(ModelEventSkinEquippedViewHandler)},

            {typeof(ModelEventTreasureHuntMapUpdatedData), typeof(ModelEventTreasureHuntMapUpdatedViewHandler)},

            {typeof(ModelEventCurRoomUpdatedData), typeof(ModelEventCurRoomUpdatedViewHandler)},
            {typeof(ModelEventRoomUnlockedData), typeof(ModelEventRoomUnlockedViewHandler)},
            {typeof(ModelEventResourceUpdatedData), typeof(ModelEventResourceUpdatedViewHandler)},

            {typeof(ModelEventItemRemovedData), typeof(ModelEventItemRemovedViewHandler)},
            {typeof(ModelEventItemDroppedData), typeof(ModelEventItemDroppedViewHandler)},
            {typeof(ModelEventItemPickedUpData), typeof(ModelEventItemPickedUpViewHandler)},

            {typeof(ModelEventDecorUpdatedData), typeof(ModelEventDecorUpdatedViewHandler)},
            {typeof(ModelEventDecorSlotTipsUpdatedData), typeof(ModelEventDecorSlotTipsUpdatedViewHandler)},
            {typeof(ModelEventDecorSlotChildUpdatedData), typeof(ModelEventDecorSlotChildUnitUpdatedViewHandler)},
            {typeof(ModelEventDecorUnlockedData), typeof(ModelEventDecorUnlockedViewHandler)},
            {typeof(ModelEventDecorSlotStateChangedData), typeof(ModelEventDecorSlotStateChangedViewHandler)},
            

            {typeof(ModelEventNewGuidedTaskData), typeof(ModelEventNewGuidedTaskViewHandler)},
            {typeof(ModelEventGuidedTaskProgressData), typeof(ModelEventGuidedTaskProgressViewHandler)},
            
            {typeof(ModelEventGeneralStorePurchaseDoneData), typeof(ModelEventGeneralStorePurchaseDoneViewHandler)},
            
            {typeof(ModelEventPopupOfferUpdatedData), typeof(ModelEventPopupOfferUpdatedViewHandler)},
            
            {typeof(ModelEventRecipeUnlockedData), typeof(ModelEventRecipeUnlockedViewHandler)},
            
            {typeof(ModelEventBarnItemUpdatedData), typeof(ModelEventBarnItemUpdatedViewHandler)},

            {typeof(ModelEventFairyEggHatchedData), typeof(ModelEventFairyEggHatchedViewHandler)},
            {typeof(ModelEventLiveEventUpdatedData), typeof(ModelEventLiveEventUpdatedViewHandler)},
            {typeof(ModelEventLiveEventPurchasedData), typeof(ModelEventLiveEventPurchasedViewHandler)},
        };

        /// <summary>
        /// Holds one instance per handler class, shared by every event of that type, so any field a
        /// handler keeps is shared across events.
        /// </summary>
        private static Dictionary<Type, ModelEventViewHandler> typeToHandler = new Dictionary<Type, ModelEventViewHandler>();

        /// <summary>
        /// Returns null for an unmapped event type. A null eventData throws NullReferenceException
        /// at GetType.
        /// </summary>
        public static ModelEventViewHandler GetModelEventViewHandler(EventData eventData)
        {
            Type dataType = eventData.GetType();
            if (!eventDataTypeToConstructor.TryGetValue(dataType, out Type handlerType))
                return null;

            // The first request for, say, a unit-moved event creates its handler, and every later
            // request returns that same object.
            if (!typeToHandler.ContainsKey(handlerType))
            {
                var handler = Activator.CreateInstance(handlerType) as ModelEventViewHandler;
                typeToHandler.Add(handlerType, handler);
            }

            return typeToHandler[handlerType];
        }

        /// <summary>
        /// Subclasses put their view work here. Callers use Play, so the use-count bracket is kept.
        /// </summary>
        protected abstract IEnumerator PlayInternal(CoreGameView coreGameView, CoreGame coreGame, EventData eventData);

        public IEnumerator Play(CoreGameView coreGameView, CoreGame coreGame, EventData eventData)
        {
            // The count is raised before the inner coroutine runs. It is lowered only when that
            // coroutine has finished and this one resumes, so stopping it early leaves the count
            // raised.
            eventData.IncUseCount();
            yield return PlayInternal(coreGameView, coreGame, eventData);
            eventData.DecUseCount();
        }
    }
}
