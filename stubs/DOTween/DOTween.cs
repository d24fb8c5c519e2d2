// Stand-in for DOTween (DG.Tweening): the tween manager that steps every running tween once a frame, eases, and DOVirtual.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset,
        Linear,
        InSine,
        OutSine,
        InOutSine,
        InQuad,
        OutQuad,
        InOutQuad,
        InQuart,
        OutQuart,
        InOutQuart,
        InQuint,
        OutQuint,
        InOutQuint,
        InExpo,
        OutExpo,
        InOutExpo,
        InBack,
        OutBack,
        InOutBack,
    }

    public static class DOTween
    {
        static readonly List<Tween> s_tweens = new List<Tween>();
        static TweenDriver s_driver;

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        internal static void Add(Tween tween)
        {
            if (s_driver == null)
            {
                // DOTween marks its own [DOTween] object with DontDestroyOnLoad, but this one is
                // not marked. Unloading its scene therefore destroys it, OnDestroy drops every
                // tween, and the next Add makes a new driver.
                s_driver = new GameObject("[DOTween]").AddComponent<TweenDriver>();
            }
            s_tweens.Add(tween);
        }

        internal static void Remove(Tween tween)
        {
            s_tweens.Remove(tween);
        }

        internal static Coroutine StartCoroutine(IEnumerator routine)
        {
            return s_driver.StartCoroutine(routine);
        }

        /// <summary>Steps every running tween; a tween whose target was destroyed is killed, as DOTween's safe mode does.</summary>
        internal static void Update(float deltaTime)
        {
            foreach (Tween tween in s_tweens.ToArray())
            {
                if (tween.target is Object target && target == null)
                {
                    tween.Kill();
                }
                else if (tween.active)
                {
                    tween.Step(deltaTime);
                }
            }
        }

        internal static void Clear()
        {
            s_tweens.Clear();
        }
    }

    sealed class TweenDriver : MonoBehaviour
    {
        void Update()
        {
            DOTween.Update(Time.deltaTime);
        }

        void OnDestroy()
        {
            DOTween.Clear();
        }
    }

    public static class DOVirtual
    {
        public static float EasedValue(float from, float to, float lifetimePercentage, Ease easeType)
        {
            return from + (to - from) * EaseManager.Evaluate(easeType, lifetimePercentage);
        }

        public static Vector3 EasedValue(Vector3 from, Vector3 to, float lifetimePercentage, Ease easeType)
        {
            return from + (to - from) * EaseManager.Evaluate(easeType, lifetimePercentage);
        }
    }

    static class EaseManager
    {
        /// <summary>The eased fraction at t in [0, 1]; Unset is DOTween's default ease, OutQuad.</summary>
        internal static float Evaluate(Ease ease, float t)
        {
            if (ease == Ease.Linear)
            {
                return t;
            }
            int index = (ease == Ease.Unset ? (int)Ease.OutQuad : (int)ease) - (int)Ease.InSine;
            int family = index / 3;
            switch (index % 3)
            {
                case 0:
                    return In(family, t);
                case 1:
                    return 1f - In(family, 1f - t);
                default:
                    // For InOutBack this reuses InBack's 1.70158 overshoot. DOTween multiplies the
                    // overshoot by 1.525 for the in-out curve, so the real curve dips and
                    // overshoots further.
                    return t < 0.5f ? In(family, 2f * t) / 2f : 1f - In(family, 2f - 2f * t) / 2f;
            }
        }

        static float In(int family, float t)
        {
            switch (family)
            {
                case 0:
                    return 1f - Mathf.Cos(t * Mathf.PI / 2f);
                case 1:
                    return t * t;
                case 2:
                    return t * t * t * t;
                case 3:
                    return t * t * t * t * t;
                case 4:
                    return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
                default:
                    return t * t * (2.70158f * t - 1.70158f);
            }
        }
    }
}
