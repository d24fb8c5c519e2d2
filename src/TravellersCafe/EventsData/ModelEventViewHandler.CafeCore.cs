using System;

namespace Miraren.TravellersCafe.EventsData
{
    public abstract partial class ModelEventViewHandler
    {
        /// <summary>
        /// Whether a view handler is listed for that event data type.
        /// </summary>
        public static bool IsHandled(Type eventDataType)
        {
            return eventDataTypeToConstructor.ContainsKey(eventDataType);
        }
    }
}
