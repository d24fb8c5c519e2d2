/*
 * Yard-context view handlers and their dispatcher. YardViewEventAIHandler works like
 * ViewEventAIHandler but has its own table and handler cache and passes a YardLogicContext to
 * ExecuteInternal. The concrete handlers claim an item box or start a yard prestige.
 */
using System;
using System.Collections.Generic;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.UI;
using Miraren.View;
using UnityEngine;

namespace Miraren.AdorableGarden.EventsData
{
    /// <summary>
    /// Handle item box claim request from View
    /// </summary>
    public class YardViewEventItemBoxClaimAIHandler : YardViewEventAIHandler
    {
        protected override void ExecuteInternal(AI.YardLogicContext context, EventData myEventData)
        {
            var eventData = (ViewEventItemBoxClaimData)myEventData;
            // The claim is addressed only by the box id from the view.
            context.Game.ClaimItemBox(eventData.itemBoxId);
        }
    }

    /// <summary>
    /// Handle yard prestige request from View
    /// </summary>
    public class YardViewEventYardPrestigeRequestedAIHandler : YardViewEventAIHandler
    {
        protected override void ExecuteInternal(AI.YardLogicContext context, EventData myEventData)
        {
            // Prestige needs no fields from the event, so the data isn't cast.
            context.Ai.Prestige();
        }
    }

    public abstract class YardViewEventAIHandler : EventHandler
    {
        /// <summary>
        /// Whether the dispatch table lists this exact event data type.
        /// </summary>
        public static bool IsHandled(Type eventDataType)
        {
            return dataTypeToHandlerType.ContainsKey(eventDataType);
        }

        public static YardViewEventAIHandler GetViewEventAIHandler(EventData eventData)
        {
            Type handlerType = null;
            Type eventDataType = eventData.GetType();
            // An unlisted data type throws UnityException, so only the four listed types can be
            // dispatched.
            if (dataTypeToHandlerType.ContainsKey(eventDataType))
            {
                handlerType = dataTypeToHandlerType[eventDataType];
            }
            else
            {
                throw new UnityException($"Unsupported eventData Type: {eventData.GetType()}");
            }

            // Created on first use with Activator and then reused, so handler instances are shared
            // across every yard event of their type.
            if (!typeToHandler.ContainsKey(handlerType))
            {
                YardViewEventAIHandler handler = Activator.CreateInstance(handlerType) as YardViewEventAIHandler;
                typeToHandler.Add(handlerType, handler);
            }

            return typeToHandler[handlerType];
        }

        public static void GetAndExecute(AI.YardLogicContext context, EventData eventData)
        {
            GetViewEventAIHandler(eventData).Execute(context, eventData);
        }

        public void Execute(AI.YardLogicContext context, EventData eventData)
        {
            // The data's use count is raised only while the handler runs.
            eventData.IncUseCount();
            ExecuteInternal(context, eventData);
            eventData.DecUseCount();
        }

        /// <summary>
        /// Empty by default, so a handler that doesn't override it ignores its events.
        /// </summary>
        protected virtual void ExecuteInternal(AI.YardLogicContext context, EventData eventData)
        {
        }

        private static Dictionary<Type, YardViewEventAIHandler> typeToHandler =
            new Dictionary<Type, YardViewEventAIHandler>();

        /// <summary>
        /// Four entries keyed by exact event data class; adding a yard handler means adding its
        /// pair here.
        /// </summary>
        private static Dictionary<Type, Type> dataTypeToHandlerType = new Dictionary<Type, Type>()
        {
            {
                typeof(ViewEventDecorSlotUpgradeRequestedData),
                typeof(ViewEventDecorSlotUpgradeRequestedAIHandler)
            },
            {
                typeof(ViewEventDecorSlotChoiceSelectedData),
                typeof(ViewEventDecorSlotChoiceSelectedAIHandler)
            },
            {
                typeof(ViewEventItemBoxClaimData),
                typeof(YardViewEventItemBoxClaimAIHandler)
            },
            {
                typeof(ViewEventYardPrestigeRequestedData),
                typeof(YardViewEventYardPrestigeRequestedAIHandler)
            }
        };
    }
}
