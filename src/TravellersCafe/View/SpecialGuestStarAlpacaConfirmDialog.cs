using System;
using Miraren.UI;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// Asks whether to play the star alpaca's game, with its rules shown; the answer goes to onAccepted or
    /// onRejected, which close the dialog. A blank prefab makes its parts, the accept and reject buttons among them, and
    /// hides its close button: the dialog ends by its answer (a close alone left the alpaca waiting for good), and while
    /// its close is hidden it refuses a close asked otherwise (a tap on the dimmed background).
    /// </summary>
    public class SpecialGuestStarAlpacaConfirmDialog : UIOverlay
    {
        public SpecialGuestStarAlpacaHowToPlayView howToPlayView;
        public UIButton acceptButton;
        public UIButton rejectButton;

        public Action onAccepted;
        public Action onRejected;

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

        public void OnAcceptButtonClick() => onAccepted?.Invoke();

        public void OnRejectButtonClick() => onRejected?.Invoke();
    }
}
