using UnityEngine.UI;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The star alpaca's game paused: the rewards found so far and a button to the rules; resuming or quitting
    /// goes to onAccepted or onRejected.
    /// </summary>
    public class SpecialGuestStarAlpacaPauseDialog : UIOverlay
    {
        public SpecialGuestStarAlpacaItemPreviews itemPreviews;
        public Button howToPlayButton;

        public System.Action onAccepted;
        public System.Action onRejected;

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
