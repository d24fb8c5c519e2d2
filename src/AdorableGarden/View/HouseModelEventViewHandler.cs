/*
 * Base class and dispatcher for house-scene event handlers. A static table maps each event data
 * type to the handler class that plays it. GetHouseModelEventViewHandler builds one instance per
 * handler class on first use and reuses it after that. GetAndPlay dispatches and runs a handler,
 * and Play brackets the subclass's PlayInternal with the event's use count.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public abstract class HouseModelEventViewHandler : EventsData.EventHandler
    {
        /// <summary>
        /// Keys are exact runtime types, so an event data subclass is not matched unless it has its
        /// own entry.
        /// </summary>
        private static Dictionary<Type, Type> eventDataTypeToConstructor = new Dictionary<Type, Type>
        {
            {typeof(HouseModelEventUnitEnteredData), typeof(HouseModelEventUnitEnteredViewHandler)},
            {typeof(HouseModelEventUnitExitedData), typeof(HouseModelEventUnitExitedViewHandler)},
            {typeof(ModelEventUnitFaceDirectionData), typeof(HouseModelEventUnitFaceDirectionHandler)},
            {typeof(ModelEventGuideCompletedData), typeof(HouseModelEventGuideCompletedViewHandler)},
        };

        private static Dictionary<Type, HouseModelEventViewHandler> typeToHandler = new Dictionary<Type, HouseModelEventViewHandler>();

        /// <summary>
        /// Whether the dispatch table lists this exact event data type.
        /// </summary>
        public static bool IsHandled(Type eventDataType)
        {
            return eventDataTypeToConstructor.ContainsKey(eventDataType);
        }

        public static HouseModelEventViewHandler GetHouseModelEventViewHandler(EventData eventData)
        {
            var eventDataType = eventData.GetType();
            if (!eventDataTypeToConstructor.ContainsKey(eventDataType))
            {
                // Unlisted types throw rather than being skipped; callers can check IsHandled
                // first.
                throw new UnityException("[HouseModelEventViewHandler].GetHouseModelEventViewHandler Unsupported Type: " + eventDataType);
            }

            var handlerType = eventDataTypeToConstructor[eventDataType];
            // Each instance is shared by every event of that kind, so handlers keep per-event
            // state in coroutine locals, not in fields.
            if (!typeToHandler.ContainsKey(handlerType))
            {
                var handler = (HouseModelEventViewHandler) Activator.CreateInstance(handlerType);
                typeToHandler.Add(handlerType, handler);
            }

            return typeToHandler[handlerType];
        }

        static public IEnumerator GetAndPlay(HouseGame houseGame, HouseGameView houseGameView, EventData eventData)
        {
            yield return GetHouseModelEventViewHandler(eventData).Play(houseGame, houseGameView, eventData);
        }

        public IEnumerator Play(HouseGame houseGame, HouseGameView houseGameView, EventData eventData)
        {
            // The count stays raised while the nested routine runs to completion, and drops only
            // after it finishes.
            eventData.IncUseCount();
            yield return PlayInternal(houseGame, houseGameView, eventData);
            eventData.DecUseCount();
        }

        protected abstract IEnumerator PlayInternal(HouseGame houseGame, HouseGameView houseGameView, EventData eventData);
    }
}
