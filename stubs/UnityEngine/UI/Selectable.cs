// Stand-in for Unity UI (UnityEngine.UI): selectables (button, toggle, slider) that hold their state and invoke their events.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;

        /// <summary>
        /// Reads only the interactable flag. Unity also requires every parent CanvasGroup to allow
        /// interaction.
        /// </summary>
        public virtual bool IsInteractable()
        {
            return interactable;
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        /// <summary>A click reaching the button: onClick runs only while it is active and interactable.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable())
            {
                onClick.Invoke();
            }
        }
    }

    public class Toggle : Selectable
    {
        bool m_isOn;

        public UnityEvent<bool> onValueChanged { get; set; } = new UnityEvent<bool>();

        public bool isOn
        {
            get { return m_isOn; }
            set
            {
                if (m_isOn != value)
                {
                    m_isOn = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    /// <summary>
    /// Unity's Slider also rounds to whole numbers when wholeNumbers is set, and moves fillRect and
    /// handleRect. This stub only clamps and stores the value.
    /// </summary>
    public class Slider : Selectable
    {
        float m_value;
        float m_minValue;
        float m_maxValue = 1f;

        public RectTransform fillRect { get; set; }
        public RectTransform handleRect { get; set; }
        public UnityEvent<float> onValueChanged { get; set; } = new UnityEvent<float>();

        public float minValue
        {
            get { return m_minValue; }
            set { m_minValue = value; this.value = m_value; }
        }

        public float maxValue
        {
            get { return m_maxValue; }
            set { m_maxValue = value; this.value = m_value; }
        }

        /// <summary>Kept within minValue..maxValue; onValueChanged runs when it changes.</summary>
        public float value
        {
            get { return m_value; }
            set
            {
                float clamped = Mathf.Clamp(value, m_minValue, m_maxValue);
                if (m_value != clamped)
                {
                    m_value = clamped;
                    onValueChanged.Invoke(clamped);
                }
            }
        }
    }
}
