using System;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Asks the player to rate the game: the stars, then the store for a high rating or the
    /// feedback form for a low one.
    /// </summary>
    public class RateUsView : UIOverlay
    {
        public UIUnitInfo avatarYouInfo;
        public UIUnitInfo avatarPartnerInfo;
        public GameObject[] stars;
        public Animator ratingAnimator;
        public Animator rateButtonAnimator;
        public UIButton rateButton;
        public UIButton highRatingButton;
        public UIButton lowRatingButton;
        /// <summary>
        /// Seconds between stars of the cascade played when the view opens.
        /// </summary>
        public float promptCascadeStep = 0.1f;
        /// <summary>
        /// Seconds between stars of the cascade played when the player taps a star.
        /// </summary>
        public float manualCascadeStep = 0.05f;
        public Action OnStore;
        public Action OnFeedback;
        BaseGame game;
        BaseGameView gameView;

        /// <summary>
        /// A blank prefab has no parts: each is a blank child (no stars: the rate button goes to
        /// the store), the rate and low-rating buttons running their clicks.
        /// </summary>
        void Awake()
        {
            Miraren.TravellersCafe.View.BlankPrefabParts.Add(this).rateButton.onClick.AddListener(OnRateButtonClick);
            lowRatingButton.onClick.AddListener(OnFeedbackButtonClick);
        }

        public void Initialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            RateUsViewExt.Initialize(game, gameView, this);
        }

        /// <summary>
        /// Opens with what the feedback and store buttons do.
        /// </summary>
        public void Initialize(BaseGame game, BaseGameView gameView, Action onFeedback, Action onStore)
        {
            OnFeedback = onFeedback;
            OnStore = onStore;
            Initialize(game, gameView);
        }

        public void OnSkipButtonClick() => RateUsViewExt.OnSkipButtonClick(this);
        public void OnFeedbackButtonClick() => RateUsViewExt.OnFeedbackButtonClick(this);
        public void OnRateButtonClick() => RateUsViewExt.OnRateButtonClick(this);
    }
}
