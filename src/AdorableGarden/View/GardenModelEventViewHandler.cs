/*
 * Sends garden model events to their view handlers. The runtime type of the event data is looked
 * up in a fixed table to find a handler type, and one instance of each handler type is created on
 * first use and then reused. Play wraps each handler's routine with use-count bookkeeping on the
 * event. GetAndPlay is the usual entry point, doing the lookup and the playback in one coroutine.
 */
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.EventsData;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public abstract class GardenModelEventViewHandler : Miraren.AdorableGarden.EventsData.EventHandler
    {
        /// <summary>
        /// Keys are matched by exact runtime type, so a subclass of a listed data type is not
        /// found. Each handler type needs a public parameterless constructor and must derive from
        /// this class; otherwise creation or the cast fails.
        /// </summary>
        private static Dictionary<Type, Type> eventDataTypeToConstructor = new Dictionary<Type, Type>
            {
                { typeof(ModelEventUnitEnteredData), typeof(ModelEventUnitEnteredViewHandler) },
                { typeof(ModelEventUnitExitedData), typeof(ModelEventUnitExitedViewHandler) },
                { typeof(ModelEventUnitMovedData), typeof(ModelEventUnitMovedViewHandler) },
                { typeof(ModelEventUnitStateChangedData), typeof(ModelEventUnitStateChangedViewHandler) },
                { typeof(ModelEventUnitMoveStateChangedData), typeof(ModelEventUnitMoveStateChangedViewHandler) },
                { typeof(ModelEventUnitFaceDirectionData), typeof(ModelEventUnitFaceDirectionHandler) },
                { typeof(ModelEventFloorLvlUpData), typeof(GardenModelEventFloorLvlUpViewHandler) },
                { typeof(ModelEventItemRemovedData), typeof(GardenModelEventItemRemovedViewHandler) },
                { typeof(ModelEventItemDroppedData), typeof(GardenModelEventItemDroppedViewHandler) },
                { typeof(ModelEventBlueprintCraftedData), typeof(GardenModelEventBlueprintCraftedViewHandler) },
                { typeof(ModelEventLootBoxOpenedData), typeof(GardenModelEventLootBoxOpenedViewHandler) },
                { typeof(ModelEventSkyStorePurchasedData), typeof(GardenModelEventSkyStorePurchasedViewHandler) },
                { typeof(ModelEventQuestCompletedData), typeof(GardenModelEventQuestCompletedViewHandler) },
            };

        /// <summary>
        /// Handler instances are shared by every event of their type, so a handler must keep no
        /// per-event state in its fields.
        /// </summary>
        private static Dictionary<Type, GardenModelEventViewHandler> typeToHandler = new Dictionary<Type, GardenModelEventViewHandler>();

        /// <summary>
        /// Whether the dispatch table lists this exact event data type.
        /// </summary>
        public static bool IsHandled(Type eventDataType)
        {
            return eventDataTypeToConstructor.ContainsKey(eventDataType);
        }

        public static GardenModelEventViewHandler GetGardenModelEventViewHandler(EventData eventData)
        {
            Type eventDataType = eventData.GetType();
            if (!eventDataTypeToConstructor.ContainsKey(eventDataType))
            {
                // Unlisted types throw instead of being skipped; IsHandled lets callers check
                // first.
                throw new UnityException("[GardenModelEventViewHandler].GetGardenModelEventViewHandler Unsupported Type: " + eventDataType);
            }

            Type handlerType = eventDataTypeToConstructor[eventDataType];
            if(!typeToHandler.ContainsKey(handlerType)) {
                GardenModelEventViewHandler eventHandler = (GardenModelEventViewHandler) Activator.CreateInstance(handlerType);
                typeToHandler.Add(handlerType, eventHandler);
            }

            return typeToHandler[handlerType];
        }

        public static IEnumerator GetAndPlay(GardenGame gardenGame, GardenGameView gardenGameView, EventData eventData)
        {
            // When this runs as a Unity coroutine, yielding the nested enumerator waits for the
            // whole playback to finish.
            yield return GetGardenModelEventViewHandler(eventData).Play(gardenGame, gardenGameView, eventData);
        }

        public IEnumerator Play(GardenGame gardenGame, GardenGameView gardenGameView, EventData eventData)
        {
            // The event's use count stays raised while the handler's routine runs and is lowered
            // once that routine completes.
            eventData.IncUseCount();

            yield return PlayInternal(gardenGame, gardenGameView, eventData);

            eventData.DecUseCount();
        }

        protected abstract IEnumerator PlayInternal(GardenGame gardenGame, GardenGameView gardenGameView, EventData eventData);
    }
}
