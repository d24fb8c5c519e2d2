using Miraren.AdorableGarden.Model;
using Miraren.Numeric;
using Miraren.UI;
using TMPro;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Offers the offline gold: closing collects it as is, or the player takes x2 by ad or x3 for gems.
    /// </summary>
    public class AfkRewardsClaimView : UIOverlay
    {
        /// <summary>
        /// Sent as the claim state: 0 as is, 1 by ad, 2 by gems.
        /// </summary>
        public enum ClaimRewardState
        {
            None,
            X2,
            X3,
        }

        public UIResourceInfo rewardInfo;
        public UIProgressBar progressBar;
        public TMP_Text claimTimeText;
        public TMP_Text maxTimeText;
        public UICostButton claimButton;
        public UICostButton gemClaimButton;
        public ClaimRewardState ClaimState;
        GardenGame game;
        GardenGameView gameView;

        /// <summary>
        /// A blank prefab has no parts: each is a blank child, the ad and gem claim buttons running
        /// their clicks, and its canvas, drawn by a UI camera (where the claimed gold flies up from).
        /// </summary>
        void Awake()
        {
            Miraren.TravellersCafe.View.BlankPrefabParts.Add(this).claimButton.onClick = OnClaimButtonClick;
            gemClaimButton.onClick = OnPremiumClaimButtonClick;
            gameObject.AddComponent<UnityEngine.Canvas>().worldCamera = GardenView.Part<UnityEngine.Camera>(transform, "UICamera");
        }

        public void Initialize(GardenGame game, GardenGameView gameView, long rewardSec, IdleNum rewardCount)
        {
            this.game = game;
            this.gameView = gameView;
            game.ModelEventAfkRewardsClaimed -= OnModelEventAfkRewardsClaimed;
            game.ModelEventAfkRewardsClaimed += OnModelEventAfkRewardsClaimed;
            AfkRewardsClaimViewExt.Initialize(game, gameView, this, rewardSec, rewardCount);
        }

        public override void OnClose()
        {
            game.ModelEventAfkRewardsClaimed -= OnModelEventAfkRewardsClaimed;
            AfkRewardsClaimViewExt.OnClose(game, gameView, this);
        }

        public void OnClaimButtonClick() => AfkRewardsClaimViewExt.OnClaimButtonClick(game, gameView, this);
        public void OnPremiumClaimButtonClick() => AfkRewardsClaimViewExt.OnPremiumClaimButtonClick(game, gameView, this);
        void OnModelEventAfkRewardsClaimed(EventsData.ModelEventAfkRewardsClaimedData eventData) => AfkRewardsClaimViewExt.OnModelEventAfkRewardsClaimed(game, gameView, this, eventData);
    }
}
