// Stand-in for DOTween (DG.Tweening): tweens and sequences that move a value from its start to its end over their duration, with ease and loops.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType
    {
        Restart,
        Yoyo,
    }

    public abstract class Tween
    {
        internal float duration;
        internal Ease ease;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool autoKill = true, playing = true, started, complete;
        /// <summary>False once the tween is killed (or completed and auto-killed).</summary>
        public bool active = true;
        internal object target;
        internal Sequence sequenceParent;
        internal TweenCallback onKill;
        float m_elapsed;

        internal Tween()
        {
            DOTween.Add(this);
        }

        internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }

        /// <summary>Moves to the given time from the tween's start (loops included) and applies the value there.</summary>
        internal void Goto(float time)
        {
            m_elapsed = Mathf.Clamp(time, 0f, FullDuration);
            int loop = duration > 0f ? (int)(m_elapsed / duration) : 0;
            if (loops >= 0 && loop >= loops)
            {
                loop = Math.Max(loops - 1, 0);
            }
            float t = duration > 0f ? Mathf.Clamp01((m_elapsed - loop * duration) / duration) : 1f;
            Apply(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1f - t : t);
            started = true;
            bool wasComplete = complete;
            complete = m_elapsed >= FullDuration;
            if (complete && !wasComplete && sequenceParent == null)
            {
                playing = false;
                if (autoKill)
                {
                    Kill();
                }
            }
        }

        internal void Step(float deltaTime)
        {
            if (playing)
            {
                Goto(m_elapsed + deltaTime);
            }
        }

        /// <summary>Applies the value at t, the fraction of one loop before easing.</summary>
        internal abstract void Apply(float t);

        internal virtual void Kill()
        {
            if (!active)
            {
                return;
            }
            active = playing = false;
            DOTween.Remove(this);
            onKill?.Invoke();
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener()
        {
            ease = Ease.OutQuad;
        }

        internal abstract void SetFrom();
    }

    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> m_items = new List<(float, Tween)>();
        float m_lastAt;

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        internal void Append(Tween tween)
        {
            Add(tween, duration);
        }

        internal void Join(Tween tween)
        {
            Add(tween, m_lastAt);
        }

        internal void AppendInterval(float interval)
        {
            duration += interval;
        }

        void Add(Tween tween, float at)
        {
            DOTween.Remove(tween);
            tween.sequenceParent = this;
            m_items.Add((at, tween));
            m_lastAt = at;
            duration = Mathf.Max(duration, at + tween.FullDuration);
        }

        internal override void Apply(float t)
        {
            float time = EaseManager.Evaluate(ease, t) * duration;
            foreach ((float at, Tween tween) in m_items)
            {
                if (time >= at || tween.started)
                {
                    tween.Goto(time - at);
                }
            }
        }

        internal override void Kill()
        {
            base.Kill();
            foreach ((float _, Tween tween) in m_items)
            {
                tween.Kill();
            }
        }
    }
}

namespace DG.Tweening.Core
{
    /// <summary>A tweener of a value read and written through a getter and setter; T1 is the value's type, T2 the start and end values'.</summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        readonly Func<T1> m_getter;
        readonly Action<T1> m_setter;
        readonly Func<T2, T2, float, T1> m_lerp;
        T2 m_startValue, m_endValue;

        internal TweenerCore(object target, Func<T1> getter, Action<T1> setter, T2 endValue, float duration, Func<T2, T2, float, T1> lerp)
        {
            this.target = target;
            this.duration = duration;
            m_getter = getter;
            m_setter = setter;
            m_endValue = endValue;
            m_lerp = lerp;
        }

        internal override void Apply(float t)
        {
            if (!started)
            {
                m_startValue = (T2)(object)m_getter();
            }
            m_setter(m_lerp(m_startValue, m_endValue, EaseManager.Evaluate(ease, t)));
        }

        /// <summary>Makes the tween start from fromValue instead of the target's value when it starts.</summary>
        internal void SetFrom(T2 fromValue, bool setImmediately)
        {
            m_startValue = fromValue;
            started = true;
            if (setImmediately)
            {
                m_setter(m_lerp(fromValue, fromValue, 0f));
            }
        }

        /// <summary>Turns the tween around: it runs from its end value to the value the target has now.</summary>
        internal override void SetFrom()
        {
            T2 from = m_endValue;
            m_endValue = (T2)(object)m_getter();
            SetFrom(from, true);
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct VectorOptions
    {
    }

    public struct FloatOptions
    {
    }

    public struct NoOptions
    {
    }
}
