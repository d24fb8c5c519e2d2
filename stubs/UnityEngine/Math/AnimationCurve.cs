// Stand-in for the Unity engine (UnityEngine): AnimationCurve and Keyframe, a curve through keys with tangents.
using System;

namespace UnityEngine
{
    public struct Keyframe
    {
        public float time;
        public float value;
        public float inTangent;
        public float outTangent;

        public Keyframe(float time, float value, float inTangent, float outTangent)
        {
            this.time = time;
            this.value = value;
            this.inTangent = inTangent;
            this.outTangent = outTangent;
        }
    }

    public class AnimationCurve
    {
        /// <summary>
        /// A public array field here, so writing to one element changes the curve at once; Unity's
        /// keys property returns a copy, and changes only take effect when the whole array is
        /// assigned back.
        /// </summary>
        public Keyframe[] keys;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = (Keyframe[])keys.Clone();
            Array.Sort(this.keys, (a, b) => a.time.CompareTo(b.time));
        }

        /// <summary>Cubic Hermite between the keys around time; before the first or after the last key, that key's value.</summary>
        public float Evaluate(float time)
        {
            if (keys.Length == 0)
            {
                return 0f;
            }
            if (time <= keys[0].time)
            {
                return keys[0].value;
            }
            for (int i = 1; i < keys.Length; i++)
            {
                Keyframe k0 = keys[i - 1], k1 = keys[i];
                if (time > k1.time)
                {
                    continue;
                }
                float dt = k1.time - k0.time;
                if (dt <= 0f)
                {
                    return k1.value;
                }
                float t = (time - k0.time) / dt, t2 = t * t, t3 = t2 * t;
                return (2f * t3 - 3f * t2 + 1f) * k0.value + (t3 - 2f * t2 + t) * dt * k0.outTangent
                    + (-2f * t3 + 3f * t2) * k1.value + (t3 - t2) * dt * k1.inTangent;
            }
            return keys[keys.Length - 1].value;
        }
    }
}
