using UnityEngine;

namespace Miraren.UI
{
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
