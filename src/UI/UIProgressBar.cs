using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.UI
{
    /// <summary>
    /// A bar filled by value over maxValue (clamped to 0..1); valueText, when set, shows
    /// "value/maxValue".
    /// </summary>
    public class UIProgressBar : MonoBehaviour
    {
        public Image fill;
        public TMP_Text valueText;
        public float Value { get; private set; }
        public float MaxValue { get; private set; } = 1f;

        public float Progress => MaxValue > 0f ? Mathf.Clamp01(Value / MaxValue) : 0f;

        public void UpdateValue(float value)
        {
            Value = value;
            Refresh();
        }

        public void UpdateMaxValue(float maxValue)
        {
            MaxValue = maxValue;
            Refresh();
        }

        void Refresh()
        {
            if (fill != null)
            {
                fill.fillAmount = Progress;
            }
            if (valueText != null)
            {
                valueText.text = Mathf.FloorToInt(Value) + "/" + Mathf.FloorToInt(MaxValue);
            }
        }
    }
}
