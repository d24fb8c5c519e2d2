using System.Collections.Generic;
using System;
using Miraren.TravellersCafe.Core;
using Miraren.UI;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// The star alpaca's game found a bomb: the rewards found so far, and the ad cost to go on.
    /// </summary>
    public class SpecialGuestStarAlpacaCollectBombOverlay : UIOverlay
    {
        public Action AcceptedCallback;
        public Action RejectedCallback;
        public SpecialGuestStarAlpacaItemPreviews itemPreviews;
        public UIResource uiAdsCost;
        public UIButton quitButton;
        public UIButton continueButton;

        public CoreGame Game { get; private set; }
        public CoreGameView GameView { get; private set; }

        /// <summary>
        /// A blank prefab makes its parts and hides its close button: the overlay ends by its choice (a close alone left
        /// the game's pause lock taken), and while its close is hidden it refuses a close asked otherwise.
        /// </summary>
        void Awake()
        {
            if (quitButton == null)
            {
                JoinCloseButton();
                CloseButton.gameObject.SetActive(false);
            }
            BlankPrefabParts.Add(this);
            quitButton.onClick.AddListener(OnQuitButtonClick);
            continueButton.onClick.AddListener(OnContinueButtonClick);
        }

        public void Initialize(CoreGame game, CoreGameView gameView, List<LootData.Chest> foundRewards)
        {
            Game = game;
            GameView = gameView;
            SpecialGuestStarAlpacaCollectBombOverlayController.OnInitialize(game, gameView, this, foundRewards);
        }

        /// <summary>
        /// Opens with what the two buttons do: onWatchAdCb to go on after an ad, onNoThanksCb to quit.
        /// </summary>
        public void Initialize(CoreGame game, CoreGameView gameView, List<LootData.Chest> foundRewards, Action onWatchAdCb, Action onNoThanksCb)
        {
            AcceptedCallback = onWatchAdCb;
            RejectedCallback = onNoThanksCb;
            Initialize(game, gameView, foundRewards);
        }

        public void OnUnload() => SpecialGuestStarAlpacaCollectBombOverlayController.OnUnload(Game, GameView, this);
        public void OnContinueButtonClick() => SpecialGuestStarAlpacaCollectBombOverlayController.OnContinueButtonClick(Game, GameView, this);
        public void OnQuitButtonClick() => SpecialGuestStarAlpacaCollectBombOverlayController.OnQuitButtonClick(Game, GameView, this);
    }
}
