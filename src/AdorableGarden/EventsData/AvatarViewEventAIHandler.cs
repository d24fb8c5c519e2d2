/*
 * Maps each avatar view event data type to one handler subclass, creates that handler on first use
 * and reuses it, and runs it against an AvatarLogicContext. GetAndExecute is the entry point: it
 * finds the handler by the data's exact runtime type, then Execute raises the event's use count,
 * runs the subclass's ExecuteInternal and lowers the count again.
 */
using System;
using System.Collections.Generic;
using Miraren.AdorableGarden.AI;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    public abstract class AvatarViewEventAIHandler : EventHandler
    {
        /// <summary>
        /// One shared instance per handler type, filled on first request.
        /// </summary>
        private static Dictionary<Type, AvatarViewEventAIHandler> typeToHandler = new Dictionary<Type, AvatarViewEventAIHandler>();

        /// <summary>
        /// Keyed by exact runtime type, so a subclass of a listed data type is not matched and
        /// throws.
        /// </summary>
        private static Dictionary<Type, Type> dataTypeToHandlerType = new Dictionary<Type, Type> {
            {typeof (ViewEventAvatarFaceChangeData), typeof(AvatarViewEventAvatarFaceChangeAIHandler)},
            {typeof (ViewEventAvatarSkinColorChangeData), typeof(AvatarViewEventAvatarSkinColorChangeAIHandler)},
            {typeof (ViewEventAvatarHairChangeData), typeof(AvatarViewEventAvatarHairChangeAIHandler)},
            {typeof (ViewEventAvatarHairColorChangeData), typeof(AvatarViewEventAvatarHairColorChangeAIHandler)},
            {typeof (ViewEventAvatarFinalizeData), typeof(AvatarViewEventAvatarFinalizeAIHandler)},
        };

        public static AvatarViewEventAIHandler GetViewEventAIHandler(EventData eventData)
        {
            Type handlerType = null;
            var eventType = eventData.GetType();

            if (dataTypeToHandlerType.ContainsKey(eventType))
            {
                handlerType = dataTypeToHandlerType[eventType];
            }
            else
            {
                throw new UnityException("Unsupported eventData Type: " + eventData.GetType());
            }

            if (!typeToHandler.ContainsKey(handlerType))
            {
                // The handler type needs a public parameterless constructor.
                var handler = Activator.CreateInstance(handlerType) as AvatarViewEventAIHandler;
                typeToHandler.Add(handlerType, handler);
            }

            return typeToHandler[handlerType];
        }

        public static void GetAndExecute(AvatarLogicContext context, EventData eventData)
        {
            GetViewEventAIHandler(eventData).Execute(context, eventData);
        }

        public void Execute(AvatarLogicContext context, EventData eventData)
        {
            eventData.IncUseCount();
            ExecuteInternal(context, eventData);
            eventData.DecUseCount();
        }

        /// <summary>
        /// The base does nothing, so a handler that does not override it only adjusts the use
        /// count.
        /// </summary>
        protected virtual void ExecuteInternal(AvatarLogicContext context, EventData eventData)
        {
            // no implementation to prevent leaky abstraction
        }
    }
}
