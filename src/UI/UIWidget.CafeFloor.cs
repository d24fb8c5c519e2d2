using UnityEngine;

namespace Miraren.UI
{
    public partial class UIWidget
    {
        /// <summary>
        /// The widget's canvas group (added on first use), e.g. to stop taps while it animates.
        /// </summary>
        public CanvasGroup canvasGroup => GetComponent<CanvasGroup>() ?? gameObject.AddComponent<CanvasGroup>();
    }
}
