using UnityEngine;
using UnityEngine.UI;

namespace Miraren.UI
{
    /// <summary>
    /// A button with a state: only a Disabled button stops taking taps (its Button is made not
    /// interactable).
    /// </summary>
    public partial class UIButton : MonoBehaviour
    {
        ButtonState state;

        /// <summary>
        /// The taps of the Button on this object.
        /// </summary>
        public Button.ButtonClickedEvent onClick => GetComponent<Button>().onClick;

        public ButtonState buttonState
        {
            get { return state; }
            set
            {
                state = value;
                Button button = GetComponent<Button>();
                if (button != null)
                    button.interactable = value != ButtonState.Disabled;
            }
        }
    }
}
