/*
 * Three display widgets that turn numbers into UI: a countdown text, one or more rounded whole
 * numbers joined by a separator, and fill bars that ease toward value over max. Each keeps the
 * last values it was given and writes to its text or images only when those references are set.
 * The values therefore stay readable even with no UI attached.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.UI
{
    /// <summary>
    /// Shows the time left (e.g. "1d 4h", "2h 05m", "03:09").
    /// </summary>
    public class UITimer : MonoBehaviour
    {
        public TMP_Text timerText;

        public TimeSpan TimeSpan { get; private set; }

        public void SetTimeSpan(TimeSpan timeSpan)
        {
            // Negative spans are clamped, so an overdue timer shows "00:00" rather than negative
            // parts.
            TimeSpan = timeSpan < TimeSpan.Zero ? TimeSpan.Zero : timeSpan;
            timerText?.SetText(Format(TimeSpan));
        }

        /// <summary>
        /// Only the two largest units are shown: 1 day 4 h 30 m gives "1d 4h", 2 h 5 m gives "2h
        /// 05m", and 3 m 9 s gives "03:09". Fractions of a second are dropped.
        /// </summary>
        public static string Format(TimeSpan t)
        {
            if (t.Days > 0)
                return t.Days + "d " + t.Hours + "h";
            if (t.Hours > 0)
                return t.Hours + "h " + t.Minutes.ToString("00") + "m";
            return t.Minutes.ToString("00") + ":" + t.Seconds.ToString("00");
        }

        public void Unload()
        {
            SetTimeSpan(TimeSpan.Zero);
        }
    }

    /// <summary>
    /// Shows a whole number, or several as "a/b" (SetMultiValue).
    /// </summary>
    public partial class UITextInt : MonoBehaviour
    {
        public TMP_Text text;
        public string separator = "/";

        /// <summary>
        /// Starts with one zero so that Value can be read before anything is set.
        /// </summary>
        readonly List<long> values = new List<long> { 0 };

        public long Value => values[0];

        /// <summary>
        /// instant is whether the real text counts up to the value; the value is shown at once here.
        /// </summary>
        public void SetValue(double value, bool instant = false)
        {
            // The instant flag is ignored here; the rounded value is shown at once either way.
            SetMultiValue(0, value);
        }

        public void SetMultiValue(int index, double value)
        {
            // Gaps are filled with zeros: setting 5 at index 2 on a fresh widget shows "0/0/5".
            while (values.Count <= index)
                values.Add(0);
            // Math.Round rounds halves to even, so 2.5 shows 2 and 3.5 shows 4.
            values[index] = (long)Math.Round(value);
            text?.SetText(string.Join(separator, values));
        }
    }

    /// <summary>
    /// One or more fill bars (by index), each showing value / max value; unless instant the fill eases to it.
    /// </summary>
    public partial class UIFillBarMulti : MonoBehaviour
    {
        public Image[] fills = new Image[0];
        public float easeSpeed = 2f;

        readonly List<float> values = new List<float>();
        readonly List<float> maxValues = new List<float>();
        readonly List<float> shownFills = new List<float>();

        /// <summary>
        /// Keeps the three lists equal in length. A new index starts at value 0, max 1 and shown
        /// fill 0, which is an empty bar.
        /// </summary>
        void Grow(int index)
        {
            while (values.Count <= index)
            {
                values.Add(0f);
                maxValues.Add(1f);
                shownFills.Add(0f);
            }
        }

        public float GetMaxValue(int index = 0)
        {
            Grow(index);
            return maxValues[index];
        }

        public float GetFill(int index = 0)
        {
            Grow(index);
            // A max of zero or less gives an empty bar instead of dividing by zero. Value 15 over
            // max 10 clamps to a full bar.
            return maxValues[index] > 0f ? Mathf.Clamp01(values[index] / maxValues[index]) : 0f;
        }

        public void UpdateValue(float value) => UpdateValue(0, value);
        public void UpdateMaxValue(float maxValue) => UpdateMaxValue(0, maxValue);

        public void UpdateValue(int index, float value, bool instant = false)
        {
            Grow(index);
            values[index] = value;
            Refresh(index, instant);
        }

        public void UpdateMaxValue(int index, float maxValue, bool instant = false)
        {
            Grow(index);
            maxValues[index] = maxValue;
            Refresh(index, instant);
        }

        void Refresh(int index, bool instant)
        {
            // Update does not run while the object is inactive, so in that case the fill is set
            // directly instead of easing.
            if (instant || !isActiveAndEnabled)
                shownFills[index] = GetFill(index);
            Show(index);
        }

        void Show(int index)
        {
            // Indices that have no Image still keep their values and fills.
            if (index < fills.Length && fills[index] != null)
                fills[index].fillAmount = shownFills[index];
        }

        bool IsEasing()
        {
            for (int i = 0; i < shownFills.Count; i++)
            {
                // The exact comparison works because Update's Min and Max land exactly on the
                // target.
                if (shownFills[i] != GetFill(i))
                    return true;
            }
            return false;
        }

        void Update()
        {
            for (int i = 0; i < shownFills.Count; i++)
            {
                // The step is a per-second speed times frame time. With easeSpeed 2 at 60 frames
                // per second, a bar moves about 0.033 per frame, so going from empty to full takes
                // half a second.
                float step = easeSpeed * Time.deltaTime, target = GetFill(i);
                shownFills[i] = shownFills[i] < target ? Mathf.Min(shownFills[i] + step, target) : Mathf.Max(shownFills[i] - step, target);
                Show(i);
            }
        }

        public IEnumerator WaitForEaseComplete()
        {
            // Ends at once when the bar is disabled, since no easing would happen then.
            while (isActiveAndEnabled && IsEasing())
                yield return null;
        }
    }
}
