using System;
using System.Collections.Generic;

namespace Miraren.AdorableGarden.EventsData
{
    /// <summary>
    /// Passes a mini-game's events between its controller and its views: each published event
    /// goes to the handlers subscribed to its exact type, in subscription order.
    /// </summary>
    public class EventMediator
    {
        private readonly Dictionary<Type, List<Action<EventData>>> handlers = new Dictionary<Type, List<Action<EventData>>>();

        public void Subscribe<T>(Action<T> handler) where T : EventData
        {
            List<Action<EventData>> list;
            if (!handlers.TryGetValue(typeof(T), out list))
            {
                handlers[typeof(T)] = list = new List<Action<EventData>>();
            }
            list.Add(eventData => handler((T)eventData));
        }

        public void Publish(EventData eventData)
        {
            List<Action<EventData>> list;
            if (handlers.TryGetValue(eventData.GetType(), out list))
            {
                foreach (Action<EventData> handler in list.ToArray())
                {
                    handler(eventData);
                }
            }
        }
    }

    /// <summary>
    /// The pet tower game's mediator.
    /// </summary>
    public class TowerEventMediator : EventMediator
    {
        public static TowerEventMediator Instantiate()
        {
            return new TowerEventMediator();
        }
    }
}
