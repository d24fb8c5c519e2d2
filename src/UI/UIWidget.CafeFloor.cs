using UnityEngine;

namespace Miraren.UI
{
    public partial class UIWidget
    {
        /// <summary>
        /// The widget's canvas group (added on first use), e.g. to stop taps while it animates.
        /// </summary>
        public CanvasGroup canvasGroup => GetComponent<CanvasGroup>() ?? gameObject.AddComponent<CanvasGroup>();

        /// <summary>
        /// Displays the widget with its display animation animIndex (-1: the default one); the widgets here have
        /// no animations, so it is shown at once.
        /// </summary>
        public void Display(int animIndex)
        {
            Display();
        }
    }
}
