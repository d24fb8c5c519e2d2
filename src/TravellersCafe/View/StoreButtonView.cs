/*
 * Passes taps on the store button to StoreButtonViewController, along with the game and view that
 * Initialize stores; both stay null until Initialize runs.
 */
using Miraren.TravellersCafe.Core;
using Miraren.UI;
using UnityEngine;
using UnityEngine.UI;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The HUD's store button, with badges for an available offer and for new offers.
    /// </summary>
    public partial class StoreButtonView : MonoBehaviour
    {
        public UIAnchor anchorOfferAvailable;
        public UIAnchor anchorNewPanel;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        void Awake()
        {
            // The listener is added only when a Button is on the same object; without one, taps
            // never reach OnButtonClick.
            GetComponent<Button>()?.onClick.AddListener(OnButtonClick);
        }

        /// <summary>
        /// Takes the view before the game, the order the HUD uses to set up its buttons.
        /// </summary>
        public void Initialize(CoreGameView gameView, CoreGame game)
        {
            GameView = gameView;
            Game = game;
        }

        public void OnButtonClick() => StoreButtonViewController.OnButtonClick(Game, GameView, this);
    }
}
