using UnityEngine;

namespace Miraren.UI
{
    /// <summary>
    /// NORMAL (usable), DISABLED (greyed, no taps) or ConditionNotMet (greyed, a tap tells why);
    /// the other names are the same states.
    /// </summary>
    public enum ButtonState
    {
        NORMAL,
        DISABLED,
        ConditionNotMet,
        Normal = NORMAL,
        Active = NORMAL,
        ACTIVE = NORMAL,
        Enabled = NORMAL,
        ENABLED = NORMAL,
        Enable = NORMAL,
        Default = NORMAL,
        DEFAULT = NORMAL,
        INTERACTABLE = NORMAL,
        Disabled = DISABLED,
        DISABLE = DISABLED,
        DEACTIVE = DISABLED,
        Inactive = DISABLED,
        INACTIVE = DISABLED,
        Grey = DISABLED,
    }

    /// <summary>
    /// A button whose look and input follow its state.
    /// </summary>
    public class UIButton : MonoBehaviour
    {
        public ButtonState buttonState;
    }

    /// <summary>
    /// A point in the UI where other objects are placed.
    /// </summary>
    public class UIAnchor : MonoBehaviour
    {
    }

    /// <summary>
    /// A piece of UI that is displayed and hidden as a whole.
    /// </summary>
    public class UIWidget : MonoBehaviour
    {
        public bool IsDisplayed { get; private set; }

        public void Display()
        {
            IsDisplayed = true;
            gameObject.SetActive(true);
        }

        public void Hide()
        {
            IsDisplayed = false;
            gameObject.SetActive(false);
        }

        public void SetDisplay(bool isDisplay)
        {
            if (isDisplay)
            {
                Display();
            }
            else
            {
                Hide();
            }
        }
    }
}
