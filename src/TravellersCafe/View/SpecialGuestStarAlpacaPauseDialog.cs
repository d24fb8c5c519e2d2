using Miraren.UI;
using UnityEngine.UI;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The star alpaca's game paused: the rewards found so far and a button to the rules; resuming or quitting
    /// goes to onAccepted or onRejected. A blank prefab makes its parts, the resume (accept) and quit (reject) buttons among them,
    /// and hides its close button: the pause ends by its answer (a close alone left the hunt paused for good).
    /// </summary>
    public class SpecialGuestStarAlpacaPauseDialog : UIOverlay
    {
        public SpecialGuestStarAlpacaItemPreviews itemPreviews;
        public Button howToPlayButton;
        public UIButton acceptButton;
        public UIButton rejectButton;

        public System.Action onAccepted;
        public System.Action onRejected;

        void Awake()
        {
            if (acceptButton == null)
            {
                JoinCloseButton();
                CloseButton.gameObject.SetActive(false);
            }
            BlankPrefabParts.Add(this);
            acceptButton.onClick.AddListener(OnAcceptButtonClick);
            rejectButton.onClick.AddListener(OnRejectButtonClick);
        }

        /// <summary>
        /// Resume.
        /// </summary>
        public void OnAcceptButtonClick() => onAccepted?.Invoke();

        /// <summary>
        /// Quit.
        /// </summary>
        public void OnRejectButtonClick() => onRejected?.Invoke();
    }
}
