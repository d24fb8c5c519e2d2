// Stand-in for Enhanced Grid's helpers (echo17.EnhancedUI.Helpers): tween types, and the eased tween both scroller stand-ins run.
using System;
using System.Collections;
using UnityEngine;

namespace echo17.EnhancedUI.Helpers
{
    /// <summary>
    /// Enhanced Scroller's TweenType has many more easings than these four. Ease returns 1, the
    /// finished value, for immediate and for any other value.
    /// </summary>
    public enum TweenType
    {
        immediate,
        easeOutQuad,
        easeOutQuart,
        easeInOutCubic
    }

    internal static class Tween
    {
        internal static float Ease(TweenType type, float t)
        {
            switch (type)
            {
                case TweenType.easeOutQuad:
                    return 1f - (1f - t) * (1f - t);
                case TweenType.easeOutQuart:
                    return 1f - Mathf.Pow(1f - t, 4f);
                case TweenType.easeInOutCubic:
                    return t < 0.5f ? 4f * t * t * t : 1f - Mathf.Pow(2f - 2f * t, 3f) / 2f;
                default:
                    return 1f;
            }
        }

        /// <summary>Stops the host's running tween and starts one calling apply with 0..1 eased progress each frame, then done.</summary>
        internal static Coroutine Run(MonoBehaviour host, Coroutine running, TweenType type, float duration, Action<float> apply, Action done)
        {
            host.StopCoroutine(running);
            if (type == TweenType.immediate || duration <= 0f || !host.isActiveAndEnabled)
            {
                apply(1f);
                done?.Invoke();
                return null;
            }
            return host.StartCoroutine(Animate(type, duration, apply, done));
        }

        static IEnumerator Animate(TweenType type, float duration, Action<float> apply, Action done)
        {
            for (float t = 0f; t < duration; t += Time.unscaledDeltaTime)
            {
                apply(Ease(type, t / duration));
                yield return null;
            }
            apply(1f);
            done?.Invoke();
        }
    }
}
