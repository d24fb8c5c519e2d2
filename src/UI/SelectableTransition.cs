using DG.Tweening;
using UnityEngine;

namespace Miraren.UI
{
    /// <summary>
    /// Fades a button's canvas group to match its state: full for a usable button, dimmed for a
    /// disabled one. Whoever changes the button's state asks it to play the transition.
    /// </summary>
    public class SelectableTransition : MonoBehaviour
    {
        public CanvasGroup canvasGroup;
        public float normalAlpha = 1f;
        public float disabledAlpha = 0.5f;
        public float fadeDuration = 0.1f;

        /// <summary>
        /// Goes to the alpha of the UIButton's current state, at once or over fadeDuration.
        /// </summary>
        public void PlayStateTransition(bool isInstant)
        {
            CanvasGroup target = canvasGroup != null ? canvasGroup : GetComponent<CanvasGroup>();
            if (target == null)
                return;

            UIButton button = GetComponent<UIButton>();
            bool isDisabled = button != null && button.buttonState == ButtonState.Disabled;
            float alpha = isDisabled ? disabledAlpha : normalAlpha;

            if (isInstant || fadeDuration <= 0f)
                target.alpha = alpha;
            else
                target.DOFade(alpha, fadeDuration);
        }
    }
}
