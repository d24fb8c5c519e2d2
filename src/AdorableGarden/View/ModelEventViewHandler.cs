/*
 * Base class and dispatcher for core-game event handlers, working like the house dispatcher. A
 * static table maps each event data type to a handler class, and one handler instance per class is
 * created on first use and cached. Play brackets PlayInternal with the event's use count, and
 * GetAndPlay looks up and runs the handler in one step.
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
    public abstract class ModelEventViewHandler : EventsData.EventHandler
    {
        /// <summary>
        /// Exact runtime types are matched, so a derived data type needs its own row.
        /// ModelEventFloorStateChangedData is routed to ModelEventCropSlotStateChangedViewHandler.
        /// </summary>
        private static Dictionary<Type, Type> eventDataTypeToConstructor = new Dictionary<Type, Type>
        {
            {typeof(ModelEventResourceUpdatedData), typeof(ModelEventResourceUpdatedViewHandler)},
            {typeof(ModelEventUnitEnteredData), typeof(ModelEventUnitEnteredViewHandler)},
            {typeof(ModelEventUnitExitedData), typeof(ModelEventUnitExitedViewHandler)},
            {typeof(ModelEventUnitMovedData), typeof(ModelEventUnitMovedViewHandler)},
            {typeof(ModelEventUnitStateChangedData), typeof(ModelEventUnitStateChangedViewHandler)},
            {typeof(ModelEventCropUnlockedData), typeof(ModelEventCropUnlockedViewHandler)},
            {typeof(ModelEventCropSlotUnlockedData), typeof(ModelEventCropSlotUnlockedViewHandler)},
            {typeof(ModelEventCropLevelUpData), typeof(ModelEventCropLevelUpViewHandler)},
            {typeof(ModelEventFloorStateChangedData), typeof(ModelEventCropSlotStateChangedViewHandler)},
            {typeof(ModelEventItemDroppedData), typeof(ModelEventItemDroppedViewHandler)},
            {typeof(ModelEventItemRemovedData), typeof(ModelEventItemRemovedViewHandler)},
            {typeof(ModelEventTableUnlockedData), typeof(ModelEventTableUnlockedViewHandler)},
        };

        private static Dictionary<Type, ModelEventViewHandler> typeToHandler = new Dictionary<Type, ModelEventViewHandler>();

        public static ModelEventViewHandler GetModelEventViewHandler(EventData eventData)
        {
            var eventDataType = eventData.GetType();
            if (!eventDataTypeToConstructor.ContainsKey(eventDataType))
            {
                // Unlisted types throw a UnityException. This class has no IsHandled check, so
                // callers must send only listed types.
                throw new UnityException("[ModelEventViewHandler].GetModelEventViewHandler Unsupported Type: " + eventDataType);
            }

            var handlerType = eventDataTypeToConstructor[eventDataType];
            // Handlers are created with Activator, so each handler class needs a public
            // parameterless constructor. The instance is then shared by all events of that kind.
            if (!typeToHandler.ContainsKey(handlerType))
            {
                var handler = (ModelEventViewHandler) Activator.CreateInstance(handlerType);
                typeToHandler.Add(handlerType, handler);
            }

            return typeToHandler[handlerType];
        }

        static public IEnumerator GetAndPlay(CoreGame coreGame, CoreGameView coreGameView, EventData eventData)
        {
            yield return GetModelEventViewHandler(eventData).Play(coreGame, coreGameView, eventData);
        }

        public IEnumerator Play(CoreGame coreGame, CoreGameView coreGameView, EventData eventData)
        {
            // The use count is held for the whole nested routine and released only after it
            // completes.
            eventData.IncUseCount();
            yield return PlayInternal(coreGame, coreGameView, eventData);
            eventData.DecUseCount();
        }

        protected abstract IEnumerator PlayInternal(CoreGame coreGame, CoreGameView coreGameView, EventData eventData);
    }
}
