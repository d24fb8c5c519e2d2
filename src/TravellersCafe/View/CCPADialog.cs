/*
 * Shows the CCPA opt-in/out toggle. Initialize stores the CoreGameView and has
 * CCPADialogController set up the dialog, and toggle changes and the confirm tap go to the same
 * controller.
 */
using Miraren.UI;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The California privacy (CCPA) opt-out dialog.
    /// </summary>
    public class CCPADialog : UIOverlay
    {
        public UIToggle optInOutToggle;

        public CoreGameView GameView { get; private set; }

        public void Initialize(CoreGameView gameView)
        {
            GameView = gameView;
            CCPADialogController.Initialize(gameView, this);
        }

        /// <summary>
        /// Both handlers pass on the GameView stored by Initialize, so they work only after
        /// Initialize has run.
        /// </summary>
        public void OnToggleValueChanged(bool isOn) => CCPADialogController.OnToggleValueChanged(GameView, this, isOn);
        public void OnConfirmButtonClick() => CCPADialogController.OnConfirmButtonClick(GameView, this);
    }
}
