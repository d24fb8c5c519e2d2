/*
 * Dispatches house model events the same way: a fixed table maps each exact event data type to a
 * handler class, GetAndExecute creates and caches one instance per class on first use, and Execute
 * runs the subclass's ExecuteInternal with a HouseLogicContext while the event's use count is
 * raised.
 */
using System;
using System.Collections.Generic;
using Miraren.AdorableGarden.AI;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    public abstract class ModelEventHouseAIHandler : EventHandler
    {
        /// <summary>
        /// Four event types are listed; any other type, including a subclass of a listed one, makes
        /// the lookup throw.
        /// </summary>
        private static Dictionary<Type, Type> eventDataTypeToConstructor = new Dictionary<Type, Type>
        {
            { typeof (ModelEventHouseChangedData), typeof(ModelEventHouseChangedAIHandler) },
            { typeof (ModelEventHouseDecorCatalogUnlockedData), typeof(ModelEventHouseDecorCatalogUnlockedAIHandler) },
            { typeof (ModelEventMergeCreateItemData), typeof(ModelEventHouseMergeItemCreatedAIHandler) },
            { typeof (ModelEventMergeQueueUpdatedData), typeof(ModelEventHouseMergeQueueUpdatedAIHandler) },
        };

        /// <summary>
        /// One shared handler instance per class, created on first request.
        /// </summary>
        private static Dictionary<Type, ModelEventHouseAIHandler> typeToHandler = new Dictionary<Type, ModelEventHouseAIHandler>();

        /// <summary>
        /// Whether the dispatch table lists this exact event data type.
        /// </summary>
        public static bool IsHandled(Type eventDataType)
        {
            return eventDataTypeToConstructor.ContainsKey(eventDataType);
        }

        public static ModelEventHouseAIHandler GetModelEventHouseAIHandler(EventData eventData)
        {
            var eventType = eventData.GetType();
            if (!eventDataTypeToConstructor.ContainsKey(eventType))
            {
                throw new UnityException("[ModelEventViewHandler].GetModelEventViewHandler Unsupported Type: " + eventType);
            }

            var constructor = eventDataTypeToConstructor[eventType];
            if (!typeToHandler.ContainsKey(constructor))
            {
                // Needs a parameterless constructor; the cast fails here for a table entry that is
                // not a ModelEventHouseAIHandler.
                var handler = (ModelEventHouseAIHandler) Activator.CreateInstance(constructor);
                typeToHandler.Add(constructor, handler);
            }

            return typeToHandler[constructor];
        }

        public static void GetAndExecute(HouseLogicContext context, EventData eventData)
        {
            GetModelEventHouseAIHandler(eventData).Execute(context, eventData);
        }

        public void Execute(HouseLogicContext context, EventData eventData)
        {
            eventData.IncUseCount();
            ExecuteInternal(context, eventData);
            eventData.DecUseCount();
        }

        /// <summary>
        /// The base is a no-op; only the use count changes for a handler that does not override it.
        /// </summary>
        protected virtual void ExecuteInternal(HouseLogicContext context, EventData eventData)
        {
            // no implementation to prevent leaky abstraction
        }
    }
}
