using System;

namespace Miraren.TravellersCafe.EventsData
{
    public partial class ModelEventAIHandlerManagerCore
    {
        /// <summary>
        /// Whether an AI handler is listed for that event data type.
        /// </summary>
        public bool IsHandled(Type eventDataType)
        {
            return eventTypeToHandlerType.ContainsKey(eventDataType);
        }
    }
}
