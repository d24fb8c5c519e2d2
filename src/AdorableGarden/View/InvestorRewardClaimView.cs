using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// Offers the investor's reward by ad or for gems; closing sends the chosen ClaimState.
    /// </summary>
    public partial class InvestorRewardClaimView : UIOverlay
    {
        /// <summary>
        /// Sent as the claim state: none, by ad, by gems.
        /// </summary>
        public enum ClaimRewardState
        {
            None = -1,
            NormalClaim = 1,
            PremiumClaim = 2,
        }

        public UIResourceInfo rewardInfo;
        public UICostButton adClaimButton;
        public UICostButton gemClaimButton;
        public ClaimRewardState ClaimState;
        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView, LootChest reward)
        {
            this.game = game;
            this.gameView = gameView;
            InvestorRewardClaimViewExt.Initialize(game, gameView, this, reward);
        }

        public override void OnClose() => InvestorRewardClaimViewExt.OnClose(game, gameView, this);
        public void OnClaimButtonClick() => InvestorRewardClaimViewExt.OnClaimButtonClick(game, gameView, this);
        public void OnPremiumClaimButtonClick() => InvestorRewardClaimViewExt.OnPremiumClaimButtonClick(game, gameView, this);
    }
}
