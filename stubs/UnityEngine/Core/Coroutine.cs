// Stand-in for the Unity engine (UnityEngine): coroutines and the yield instructions they wait on.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current { get { return null; } }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public virtual void Reset()
        {
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float m_until;

        public WaitForSecondsRealtime(float time)
        {
            m_until = Time.realtimeSinceStartup + time;
        }

        public override bool keepWaiting { get { return Time.realtimeSinceStartup < m_until; } }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class WaitForFixedUpdate : YieldInstruction
    {
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;

        public WaitUntil(Func<bool> predicate)
        {
            m_predicate = predicate;
        }

        public override bool keepWaiting { get { return !m_predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;

        public WaitWhile(Func<bool> predicate)
        {
            m_predicate = predicate;
        }

        public override bool keepWaiting { get { return m_predicate(); } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour m_owner;
        internal readonly IEnumerator m_root;
        readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        object m_waitingOn;
        float m_resumeAt;
        int m_yieldFrame = -1;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_root = routine;
            m_stack.Push(routine);
        }

        internal bool IsDone { get; private set; }

        internal void Stop()
        {
            IsDone = true;
            m_stack.Clear();
        }

        bool IsWaiting()
        {
            switch (m_waitingOn)
            {
                case WaitForSeconds _:
                    return Time.time < m_resumeAt;
                case Coroutine other:
                    return !other.IsDone;
                case null:
                    // As in the engine: a yield of null resumes in a later frame, not again in the one it yielded in.
                    return Time.frameCount == m_yieldFrame;
                // WaitForEndOfFrame, WaitForFixedUpdate and any other yielded value that is not an
                // IEnumerator land here and resume at the very next Step, even in the same frame;
                // Unity resumes them at the end of the current frame or after the next physics
                // step.
                default:
                    return false;
            }
        }

        internal void Step()
        {
            if (IsDone || IsWaiting())
            {
                return;
            }
            m_waitingOn = null;
            while (m_stack.Count > 0)
            {
                IEnumerator top = m_stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (IsDone)
                {
                    return;
                }
                if (!moved)
                {
                    m_stack.Pop();
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    m_stack.Push(nested);
                    continue;
                }
                if (current is WaitForSeconds wait)
                {
                    m_resumeAt = Time.time + wait.m_seconds;
                }
                m_waitingOn = current;
                m_yieldFrame = Time.frameCount;
                return;
            }
            IsDone = true;
        }
    }
}
