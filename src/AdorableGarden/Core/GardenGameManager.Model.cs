using System;
using System.Reflection;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.View;

namespace Miraren.AdorableGarden.Core
{
    public partial class GardenGameManager
    {
        /// <summary>
        /// Each model event the garden game raises runs its AI handler and plays its view handler, and
        /// each view event the garden view raises runs its AI handler, where the dispatch tables list
        /// the event's type (the garden's table first, then the shared view table of View.cs).
        /// </summary>
        void ConnectEvents()
        {
            ConnectEventFields(nameof(ConnectEvent), context.Game, context.View);
        }

        /// <summary>
        /// Hands each event field (an Action of event data) of the owners to the named ConnectX&lt;T&gt;(owner, field).
        /// </summary>
        void ConnectEventFields(string connectMethodName, params object[] owners)
        {
            MethodInfo connect = typeof(GardenGameManager).GetMethod(connectMethodName, BindingFlags.NonPublic | BindingFlags.Instance);
            foreach (object owner in owners)
            {
                foreach (FieldInfo field in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                {
                    Type type = field.FieldType;
                    if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Action<>) && typeof(EventData).IsAssignableFrom(type.GetGenericArguments()[0]))
                    {
                        connect.MakeGenericMethod(type.GetGenericArguments()[0]).Invoke(this, new object[] { owner, field });
                    }
                }
            }
        }

        void ConnectEvent<T>(object owner, FieldInfo field) where T : EventData
        {
            Action<T> onEvent = null;
            if (owner == context.View && GardenViewEventAIHandler.IsHandled(typeof(T)))
            {
                onEvent = eventData => GardenViewEventAIHandler.GetAndExecute(context, eventData);
            }
            else if (owner == context.View && ViewEventAIHandler.IsHandled(typeof(T)))
            {
                onEvent = eventData => ViewEventAIHandler.GetAndExecute(context, eventData);
            }
            if (owner == context.Game && ModelEventGardenAIHandler.IsHandled(typeof(T)))
            {
                onEvent = eventData => ModelEventGardenAIHandler.GetAndExecute(context, eventData);
            }
            if (owner == context.Game && GardenModelEventViewHandler.IsHandled(typeof(T)))
            {
                onEvent += eventData => context.View.StartCoroutine(GardenModelEventViewHandler.GetAndPlay(context.Game, context.View, eventData));
            }
            if (onEvent != null)
            {
                field.SetValue(owner, (Action<T>)field.GetValue(owner) + onEvent);
            }
        }
    }
}
