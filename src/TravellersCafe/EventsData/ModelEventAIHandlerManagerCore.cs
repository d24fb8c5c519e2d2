/*
 * Runs model events through AI handlers by looking up the handler type registered for the event's
 * runtime type, then executing that handler. Handler instances are created on first use and
 * cached, so one instance serves every later event of the same kind and keeps whatever state it
 * holds between events.
 */
using Miraren.TravellersCafe.AI;
using System;
using System.Collections.Generic;

namespace Miraren.TravellersCafe.EventsData
{
    public partial class ModelEventAIHandlerManagerCore : ModelEventAIHandlerManager
    {
        // core game specific handlers
        private Dictionary<Type, Type> eventTypeToHandlerType = new Dictionary<Type, Type>()
        {
            { typeof(ModelEventStaffUnlockedData), typeof(ModelEventStaffUnlockedAIHandler) },
            { typeof(ModelEventGuestServedData), typeof(ModelEventGuestServedAIHandler) },
            { typeof(ModelEventPlayerUsedStaffData), typeof(ModelEventPlayerUsedStaffAIHandler) },
            { typeof(ModelEventResourceUpdatedData), typeof(ModelEventResourceUpdatedAIHandler) },
            { typeof(ModelEventBreadAddedData), typeof(ModelEventBreadAddedAIHandler) },
            { typeof(ModelEventBreadConsumedData), typeof(ModelEventBreadConsumedAIHandler) },
            { typeof(ModelEventPlayStatsUpdatedData), typeof(ModelEventPlayStatsUpdatedAIHandler) },
            { typeof(ModelEventSpecialUnitUsedData), typeof(ModelEventSpecialUnitUsedAIHandler) },
            { typeof(ModelEventUnitEnteredData), typeof(ModelEventUnitEnteredAIHandler) },
            { typeof(ModelEventUnitExitedData), typeof(ModelEventUnitExitedAIHandler) },
            { typeof(ModelEventFairyUnlockedData), typeof(ModelEventFairyUnlockedAIHandler) },
            { typeof(ModelEventFairyUpgradedData), typeof(ModelEventFairyUpgradedAIHandler) },
            { typeof(ModelEventSkinUnlockedData), typeof(ModelEventSkinUnlockedAIHandler) },
            { typeof(ModelEventPetUnlockedData), typeof(ModelEventPetUnlockedAIHandler) },
        };
        /// <summary>
        /// Cache of handler instances keyed by handler type, filled lazily by Execute the first
        /// time each handler type is needed.
        /// </summary>
        private Dictionary<Type, ModelEventAIHandler> handlerTypeToHandler = new Dictionary<Type, ModelEventAIHandler>();
        
        public override void Execute(GameLogicContext context, EventData eventData) {
            // get handler
            Type eventType = eventData.GetType();
            // Lookup uses the exact runtime type, so a subclass of a registered data type is not
            // matched; an unregistered type makes the indexer throw KeyNotFoundException.
            Type handlerType = this.eventTypeToHandlerType[eventType];

            if (!handlerTypeToHandler.ContainsKey(handlerType)){
                // Activator needs a public parameterless constructor on the handler type; the as
                // cast yields null if the type does not derive from ModelEventAIHandler.
                ModelEventAIHandler newHandler = Activator.CreateInstance(handlerType) as ModelEventAIHandler;
                handlerTypeToHandler.Add(handlerType, newHandler);
            }
            
            // execute
            handlerTypeToHandler[handlerType].Execute(context, eventData);
        }
    }
}
