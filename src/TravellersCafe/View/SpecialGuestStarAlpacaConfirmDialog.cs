using System;
using Miraren.UI;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// Asks whether to play the star alpaca's game, with its rules shown; the answer goes to onAccepted or
    /// onRejected, which close the dialog.
    /// </summary>
    public class SpecialGuestStarAlpacaConfirmDialog : UIOverlay
    {
        public SpecialGuestStarAlpacaHowToPlayView howToPlayView;
        public UIButton acceptButton;

        public Action onAccepted;
        public Action onRejected;

        void Awake()
        {
            BlankPrefabParts.Add(this);
            acceptButton.onClick.AddListener(OnAcceptButtonClick);
        }

        public void OnAcceptButtonClick() => onAccepted?.Invoke();

        public void OnRejectButtonClick() => onRejected?.Invoke();
    }
}
