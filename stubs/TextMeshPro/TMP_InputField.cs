// Stand-in for TextMesh Pro (TMPro): an input field that holds its text and whether it has the focus.
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable
    {
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        string value = string.Empty;

        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();

        /// <summary>
        /// The text typed; set to null it holds an empty text, as TextMesh Pro's field does. A change of it
        /// runs onValueChanged with the new text.
        /// </summary>
        public string text
        {
            get => value;
            set
            {
                string newValue = value ?? string.Empty;
                if (this.value != newValue)
                {
                    this.value = newValue;
                    onValueChanged.Invoke(newValue);
                }
            }
        }
        public bool isFocused { get; private set; }

        public void ActivateInputField()
        {
            isFocused = interactable && IsActive();
        }
    }
}
