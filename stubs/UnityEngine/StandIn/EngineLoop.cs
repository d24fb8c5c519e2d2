// Stand-in for the Unity engine's player loop: runs Start, Update, coroutines, LateUpdate and timed work, one frame a call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.StandIn
{
    public static class EngineLoop
    {
        static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        static readonly List<(float at, Action action)> s_scheduled = new List<(float, Action)>();
        static readonly List<Action> s_endOfFrame = new List<Action>();
        static bool s_inFrame;

        internal static void Register(MonoBehaviour behaviour)
        {
            s_behaviours.Add(behaviour);
        }

        internal static void Unregister(MonoBehaviour behaviour)
        {
            s_behaviours.Remove(behaviour);
        }

        internal static void Schedule(float delay, Action action)
        {
            s_scheduled.Add((Time.time + delay, action));
        }

        internal static void EndOfFrame(Action action)
        {
            if (s_inFrame)
            {
                s_endOfFrame.Add(action);
            }
            else
            {
                action();
            }
        }

        /// <summary>Runs one frame of deltaTime seconds.</summary>
        public static void RunFrame(float deltaTime)
        {
            s_inFrame = true;
            Time.unscaledDeltaTime = deltaTime;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.unscaledTime += deltaTime;
            Time.time += Time.deltaTime;
            Time.frameCount++;
            foreach (MonoBehaviour behaviour in Active().Where(b => !b.m_started))
            {
                behaviour.RunStart();
            }
            // FixedUpdate is sent exactly once per frame here, whatever deltaTime is. Unity calls
            // it zero or more times a frame, as many as Time.fixedDeltaTime steps fit in the
            // elapsed time.
            Send("FixedUpdate");
            Send("Update");
            foreach (MonoBehaviour behaviour in s_behaviours.ToArray())
            {
                behaviour.StepCoroutines();
            }
            Send("LateUpdate");
            foreach ((float at, Action action) due in s_scheduled.Where(s => s.at <= Time.time).ToList())
            {
                s_scheduled.Remove(due);
                due.action();
            }
            s_inFrame = false;
            foreach (Action action in s_endOfFrame.ToArray())
            {
                action();
            }
            s_endOfFrame.Clear();
        }

        /// <summary>Sends a message such as OnApplicationPause(true) to every active script.</summary>
        public static void Send(string message, params object[] args)
        {
            foreach (MonoBehaviour behaviour in Active())
            {
                if (behaviour.isActiveAndEnabled)
                {
                    behaviour.SendLifecycleMessage(message, args);
                }
            }
        }

        static List<MonoBehaviour> Active()
        {
            return s_behaviours.Where(b => b.isActiveAndEnabled).ToList();
        }

        /// <summary>Destroys every object and restarts the clock, as a new scene would, and the random numbers from one seed, so
        /// that a run from a reset repeats.</summary>
        public static void Reset()
        {
            Random.InitState(0);
            foreach (GameObject go in GameObject.s_all.ToArray())
            {
                Object.DestroyImmediate(go);
            }
            s_behaviours.Clear();
            s_scheduled.Clear();
            s_endOfFrame.Clear();
            Time.time = Time.unscaledTime = Time.deltaTime = Time.unscaledDeltaTime = 0f;
            Time.frameCount = 0;
        }
    }
}
