// Stand-in for TextMesh Pro (TMPro): an input field that holds its text and whether it has the focus.
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable
    {
        public string text { get; set; } = string.Empty;
        public bool isFocused { get; private set; }

        public void ActivateInputField()
        {
            isFocused = interactable && IsActive();
        }
    }
}
