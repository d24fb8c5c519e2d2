// Stand-in for TextMesh Pro (TMPro): an input field that holds its text and whether it has the focus.
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable
    {
        string value = string.Empty;

        /// <summary>
        /// The text typed; set to null it holds an empty text, as TextMesh Pro's field does.
        /// </summary>
        public string text { get => value; set => this.value = value ?? string.Empty; }
        public bool isFocused { get; private set; }

        public void ActivateInputField()
        {
            isFocused = interactable && IsActive();
        }
    }
}
