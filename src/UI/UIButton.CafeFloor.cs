using UnityEngine;

namespace Miraren.UI
{
    public partial class UIButton
    {
        /// <summary>
        /// The canvas group that fades the button: its own, or with isFromParent the nearest one above it; one is
        /// added to the button when there is none.
        /// </summary>
        public CanvasGroup GetCanvasGroup(bool isFromParent)
        {
            CanvasGroup canvasGroup = isFromParent ? GetComponentInParent<CanvasGroup>() : GetComponent<CanvasGroup>();
            return canvasGroup != null ? canvasGroup : gameObject.AddComponent<CanvasGroup>();
        }
    }
}
