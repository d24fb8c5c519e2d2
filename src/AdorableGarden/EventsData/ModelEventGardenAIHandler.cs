/*
 * Dispatches garden model events to handler subclasses. GetAndExecute looks up the handler class
 * for the data's exact runtime type in a fixed table, creates one instance of it on first use and
 * caches it, then Execute wraps the subclass's ExecuteInternal between raising and lowering the
 * event's use count. IsHandled lets callers test a type against the same table before dispatching,
 * since unlisted types throw.
 */
using System;
using System.Collections.Generic;
using Miraren.AdorableGarden.AI;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    public abstract class ModelEventGardenAIHandler : EventHandler
    {
        /// <summary>
        /// Each event data type maps to exactly one handler class; lookup uses GetType, so
        /// subclasses of a listed data type are not matched. A new event needs a row here as well
        /// as its handler class.
        /// </summary>
        private static Dictionary<Type, Type> eventDataTypeToConstructor = new Dictionary<Type, Type>
        {
            { typeof (ModelEventItemBoxOverflowData), typeof(ModelEventItemBoxOverflowGardenAIHandler) },
            { typeof (ModelEventItemBoxUpdatedData), typeof(ModelEventItemBoxUpdatedGardenAIHandler) },
            { typeof (ModelEventFloorChoosenGardenerData), typeof(ModelEventFloorChoosenGardenerGardenAIHandler) },
            { typeof (ModelEventFloorPerkLvlUpData), typeof(ModelEventFloorPerkLvlUpGardenAIHandler) },
            { typeof (ModelEventFloorLvlUpData), typeof(ModelEventFloorLvlUpGardenAIHandler) },
            { typeof (ModelEventPerkStatusChangedData), typeof(ModelEventPerkStatusChangedGardenAIHandler) },
            { typeof (ModelEventResourceUpdatedData), typeof(ModelEventResourceUpdatedGardenAIHandler) },
            { typeof (ModelEventNeighborUpdatedData), typeof(ModelEventNeighborUpdatedGardenAIHandler) },
            { typeof (ModelEventStaffCountChangedData), typeof(ModelEventStaffCountChangedAIHandler) },
            { typeof (ModelEventLiveEventIdChangedData), typeof(ModelEventLiveEventIdChangedGardenAIHandler) },
            { typeof (ModelEventFestivalChangedData), typeof(ModelEventFestivalChangedGardenAIHandler) },
            { typeof (ModelFestivalAFKResourceChangedData), typeof(ModelEventFestivalAFKResourceChangedGardenAIHandler) },
            { typeof (ModelEventFestBearStateChangedData), typeof(ModelEventFestBearStateChangedAIHandler) },
            { typeof (ModelEventFestBearDropCurrencyData), typeof(ModelEventFestBearDropCurrencyGardenAIHandler) },
            { typeof (ModelEventOfferShownData), typeof(ModelEventOfferShownGardenAIHandler) },
            { typeof (ModelEventEquippedPetChangedData), typeof(ModelEventEquippedPetChangedGardenAIHandler) },
            { typeof (ModelEventPetEventBearStateChangedData), typeof(ModelEventPetEventBearStateChangedAIHandler) },
            { typeof (ModelEventPetEventBearDropCurrencyData), typeof(ModelEventPetEventBearDropCurrencyGardenAIHandler) },
            { typeof (ModelEventLootBoxOpenedOnlyData), typeof(ModelEventLootboxOpenedOnlyAIHandler) },
            { typeof (ModelEventDailyStreakChangedData), typeof(ModelEventDailyStreakChangedGardenAIHandler) },
        };

        /// <summary>
        /// Static cache holding one handler instance per handler class, shared by every event of
        /// that type across all calls.
        /// </summary>
        private static Dictionary<Type, ModelEventGardenAIHandler> typeToHandler = new Dictionary<Type, ModelEventGardenAIHandler>();

        /// <summary>
        /// Whether the dispatch table lists this exact event data type.
        /// </summary>
        public static bool IsHandled(Type eventDataType)
        {
            return eventDataTypeToConstructor.ContainsKey(eventDataType);
        }

        public static ModelEventGardenAIHandler GetModelEventGardenAIHandler(EventData eventData)
        {
            var eventType = eventData.GetType();
            // Unlisted types throw rather than being skipped; callers that may receive other
            // events should check IsHandled first.
            if (!eventDataTypeToConstructor.ContainsKey(eventType))
            {
                throw new UnityException("[ModelEventViewHandler].GetModelEventViewHandler Unsupported Type: " + eventType);
            }

            var constructor = eventDataTypeToConstructor[eventType];
            if (!typeToHandler.ContainsKey(constructor))
            {
                // Created through the parameterless constructor; the direct cast fails at this
                // point if a table entry is not a ModelEventGardenAIHandler.
                var handler = (ModelEventGardenAIHandler) Activator.CreateInstance(constructor);
                typeToHandler.Add(constructor, handler);
            }

            return typeToHandler[constructor];
        }

        public static void GetAndExecute(GardenLogicContext context, EventData eventData)
        {
            GetModelEventGardenAIHandler(eventData).Execute(context, eventData);
        }

        public void Execute(GardenLogicContext context, EventData eventData)
        {
            // The use count is held raised while the subclass runs.
            eventData.IncUseCount();
            ExecuteInternal(context, eventData);
            eventData.DecUseCount();
        }

        /// <summary>
        /// The base is a no-op, so a listed handler that does not override it changes nothing but
        /// the use count.
        /// </summary>
        protected virtual void ExecuteInternal(GardenLogicContext context, EventData eventData)
        {
            // no implementation to prevent leaky abstraction
        }
    }
}
