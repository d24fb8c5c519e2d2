// Stand-in for the Unity engine (UnityEngine): script components whose lifecycle messages and coroutines the frame loop drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public partial class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string), MethodInfo> s_messages = new Dictionary<(Type, string), MethodInfo>();
        internal List<Coroutine> m_coroutines = new List<Coroutine>();

        internal override void ResetForClone()
        {
            base.ResetForClone();
            m_coroutines = new List<Coroutine>();
            Events.UnityEventBase.ResetEvents(this);
        }

        internal object SendLifecycleMessage(string message, params object[] args)
        {
            (Type, string) key = (GetType(), message + args.Length);
            if (!s_messages.TryGetValue(key, out MethodInfo method))
            {
                for (Type type = GetType(); method == null && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    method = Array.Find(type.GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly),
                        m => m.Name == message && m.GetParameters().Length == args.Length);
                }
                s_messages[key] = method;
            }
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(this, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal override void OnAttached()
        {
            StandIn.EngineLoop.Register(this);
            if (gameObject.activeInHierarchy)
            {
                m_awoken = true;
                SendLifecycleMessage("Awake");
                if (isActiveAndEnabled)
                {
                    SendLifecycleMessage("OnEnable");
                }
            }
        }

        internal override void OnActivationChanged(bool wasActive)
        {
            if (!m_awoken && gameObject.activeInHierarchy)
            {
                m_awoken = true;
                SendLifecycleMessage("Awake");
            }
            bool nowActive = isActiveAndEnabled;
            if (nowActive && !wasActive)
            {
                SendLifecycleMessage("OnEnable");
            }
            else if (!nowActive && wasActive)
            {
                SendLifecycleMessage("OnDisable");
                if (!gameObject.activeInHierarchy)
                {
                    StopAllCoroutines();
                }
            }
        }

        internal override void OnRemoved()
        {
            if (isActiveAndEnabled)
            {
                SendLifecycleMessage("OnDisable");
            }
            StopAllCoroutines();
            if (m_awoken)
            {
                SendLifecycleMessage("OnDestroy");
            }
            StandIn.EngineLoop.Unregister(this);
        }

        internal void RunStart()
        {
            m_started = true;
            if (SendLifecycleMessage("Start") is IEnumerator routine)
            {
                StartCoroutine(routine);
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // Unity starts a coroutine on a disabled script as long as its GameObject is active.
            // This stub refuses as soon as the script itself is disabled, because
            // isActiveAndEnabled also checks enabled. It then logs the inactive-object error and
            // returns null.
            if (!isActiveAndEnabled)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(this, routine);
            m_coroutines.Add(coroutine);
            coroutine.Step();
            // As in the engine: a coroutine that ends before its first yield hands back no handle.
            return coroutine.IsDone ? null : coroutine;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null)
            {
                routine.Stop();
                m_coroutines.Remove(routine);
            }
        }

        public void StopCoroutine(IEnumerator routine)
        {
            StopCoroutine(m_coroutines.Find(c => c.m_root == routine));
        }

        public void StopAllCoroutines()
        {
            foreach (Coroutine coroutine in m_coroutines.ToArray())
            {
                coroutine.Stop();
            }
            m_coroutines.Clear();
        }

        internal void StepCoroutines()
        {
            foreach (Coroutine coroutine in m_coroutines.ToArray())
            {
                if (!coroutine.IsDone && m_coroutines.Contains(coroutine))
                {
                    coroutine.Step();
                }
            }
            m_coroutines.RemoveAll(c => c.IsDone);
        }
    }
}
