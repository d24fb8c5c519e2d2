// Stand-in for DOTween (DG.Tweening): the settings, control and Transform shortcut extension methods.
using System;
using System.Collections;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onKill = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Append(t);
            return s;
        }

        public static Sequence Join(this Sequence s, Tween t)
        {
            s.Join(t);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.AppendInterval(interval);
            return s;
        }

        public static T From<T>(this T t) where T : Tweener
        {
            t.SetFrom();
            return t;
        }

        public static TweenerCore<T1, T2, TPlugOptions> From<T1, T2, TPlugOptions>(this TweenerCore<T1, T2, TPlugOptions> t, T2 fromValue, bool setImmediately = true) where TPlugOptions : struct
        {
            t.SetFrom(fromValue, setImmediately);
            return t;
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> From(this TweenerCore<Vector3, Vector3, VectorOptions> t, float fromValue, bool setImmediately = true)
        {
            t.SetFrom(new Vector3(fromValue, fromValue, fromValue), setImmediately);
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            t.playing = t.active && !t.complete;
            return t;
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            if (complete && t.active && t.loops >= 0)
            {
                t.Goto(t.FullDuration);
            }
            t.Kill();
        }

        /// <summary>Waits until the tween completes or is killed.</summary>
        public static YieldInstruction WaitForCompletion(this Tween t)
        {
            return DOTween.StartCoroutine(WaitFor(t));
        }

        static IEnumerator WaitFor(Tween t)
        {
            while (t.active && !t.complete)
            {
                yield return null;
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
        {
            return To(target, () => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            Action<Vector3> setY = v => target.localPosition = new Vector3(target.localPosition.x, v.y, target.localPosition.z);
            return To(target, () => target.localPosition, setY, new Vector3(0f, endValue, 0f), duration);
        }

        public static TweenerCore<Quaternion, Quaternion, NoOptions> DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return new TweenerCore<Quaternion, Quaternion, NoOptions>(target, () => target.rotation, q => target.rotation = q, endValue, duration, Quaternion.Slerp);
        }

        /// <summary>Shakes the position vibrato times, each shake a strength-long offset turned up to randomness degrees off the last one's opposite, fading out; ends where it began.</summary>
        public static Tweener DOShakePosition(this Transform target, float duration, float strength, int vibrato, float randomness)
        {
            // DOTween's DOShakePosition moves the Transform's localPosition, and its number of
            // shakes grows with vibrato times duration. This stub moves the world position instead
            // and makes exactly vibrato offsets, or one if vibrato is zero or negative, however
            // long the tween runs. Each offset is shorter than the last by a fixed step, so
            // vibrato 4 with strength 2 gives offsets of length 2, 1.5, 1 and 0.5.
            Vector3[] offsets = new Vector3[Math.Max(vibrato, 1)];
            float angle = UnityEngine.Random.Range(0f, 360f);
            for (int i = 0; i < offsets.Length; i++)
            {
                angle += 180f + UnityEngine.Random.Range(-randomness, randomness);
                offsets[i] = Quaternion.Euler(0f, 0f, angle) * Vector3.right * strength * (1f - (float)i / offsets.Length);
            }
            return new TweenerCore<Vector3, Vector3, VectorOptions>(target, () => target.position, v => target.position = v, Vector3.zero, duration,
                (origin, _, t) => t >= 1f ? origin : origin + offsets[Math.Min((int)(t * offsets.Length), offsets.Length - 1)]);
        }

        static TweenerCore<Vector3, Vector3, VectorOptions> To(object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration)
        {
            return new TweenerCore<Vector3, Vector3, VectorOptions>(target, getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t);
        }
    }
}
