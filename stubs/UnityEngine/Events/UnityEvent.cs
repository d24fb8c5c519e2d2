// Stand-in for the Unity engine (UnityEngine.Events): callbacks, and events whose listeners are added, removed and invoked.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        readonly List<Delegate> m_calls = new List<Delegate>();

        protected void AddCall(Delegate call)
        {
            m_calls.Add(call);
        }

        protected void RemoveCall(Delegate call)
        {
            m_calls.RemoveAll(c => c.Equals(call));
        }

        public void RemoveAllListeners()
        {
            m_calls.Clear();
        }

        /// <summary>The listeners as they are when an invoke starts, so listeners may add or remove others.</summary>
        protected Delegate[] Calls()
        {
            return m_calls.ToArray();
        }

        /// <summary>Gives each event field of a cloned script a new event of its own, as Instantiate does for runtime listeners.</summary>
        internal static void ResetEvents(object owner)
        {
            for (Type type = owner.GetType(); type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    if (field.GetValue(owner) is UnityEventBase e)
                    {
                        field.SetValue(owner, Activator.CreateInstance(e.GetType(), true));
                    }
                }
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction call)
        {
            RemoveCall(call);
        }

        public void Invoke()
        {
            foreach (UnityAction call in Calls())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call)
        {
            AddCall(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            RemoveCall(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in Calls())
            {
                call(arg0);
            }
        }
    }
}
