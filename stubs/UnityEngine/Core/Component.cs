// Stand-in for the Unity engine (UnityEngine): components attached to a GameObject, and behaviours that can be enabled.
using System;

namespace UnityEngine
{
    public partial class Component : Object
    {
        public GameObject gameObject { get; private set; }

        public Transform transform { get { return gameObject.transform; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        internal void Attach(GameObject owner)
        {
            gameObject = owner;
        }

        internal virtual void ResetForClone()
        {
        }


        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return gameObject.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return gameObject.GetComponents<T>();
        }


        public T GetComponentInChildren<T>()
        {
            return gameObject.GetComponentInChildren<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return gameObject.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return gameObject.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return gameObject.GetComponentsInChildren<T>(includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return gameObject.GetComponentInParent<T>();
        }

        public T GetComponentInParent<T>(bool includeInactive)
        {
            return gameObject.GetComponentInParent<T>(includeInactive);
        }

    }

    public partial class Behaviour : Component
    {
        bool m_enabled = true;
        internal bool m_awoken;
        internal bool m_started;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                if (m_enabled == value)
                {
                    return;
                }
                bool wasActive = isActiveAndEnabled;
                m_enabled = value;
                OnActivationChanged(wasActive);
            }
        }

        public bool isActiveAndEnabled { get { return m_enabled && !m_destroyed && gameObject.activeInHierarchy; } }

        internal override void ResetForClone()
        {
            m_awoken = false;
            m_started = false;
        }

        internal virtual void OnAttached()
        {
        }

        internal virtual void OnActivationChanged(bool wasActive)
        {
        }

        internal virtual void OnRemoved()
        {
        }
    }
}
