/*
 * Drives the investor reward claim popup. Initialize resets the claim state and sets up the reward
 * info and the buttons. The click handlers record which claim the player picked and ask the view
 * to close. OnClose sends the last state set to the game view as an event, so closing without a
 * click sends None.
 */
using I2.Loc;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;

namespace Miraren.AdorableGarden.View
{
    public static class InvestorRewardClaimViewExt
    {
        /** Constructor, invoke in OnInitialize once and only once */
        public static void Initialize(GardenGame game, GardenGameView gameView, InvestorRewardClaimView claimView, LootChest reward)
        {
            // Reset here so that closing without pressing a button reports None.
            claimView.ClaimState = InvestorRewardClaimView.ClaimRewardState.None;

            claimView.rewardInfo.Initialize(game, reward.specType, reward.dropCount);
            claimView.adClaimButton.Initialize(game, gameView, LootChest.ChestWatchAd(1));

            // Monthly investor coin rewards get only the ad button, labeled Receive, and no gem
            // option. Every other reward shows Collect plus a 25-gem button labeled with a
            // multiplier of 2.
            if (reward.specType == SpecType.RewardMonthlyRewardInvestorCoin)
            {
                claimView.adClaimButton.GetButtonText().SetText(new StringParamLoc(ScriptLocalization.Word.Receive));

                claimView.gemClaimButton.gameObject.SetActive(false);
            }
            else
            {
                claimView.adClaimButton.GetButtonText().SetText(new StringParamLoc(ScriptLocalization.Word.Collect));

                claimView.gemClaimButton.gameObject.SetActive(true);
                claimView.gemClaimButton.Initialize(game, gameView, LootChest.ChestGems(25));
                claimView.gemClaimButton.GetButtonText().SetText(new StringParamLoc(ScriptLocalization.Common.CollectMultiplier, 2));
            }
        }

        #region User Event

        public static void OnClose(GardenGame game, GardenGameView gameView, InvestorRewardClaimView claimView)
        {
            // The claim state enum is sent as an int: None, NormalClaim or PremiumClaim, as last
            // set by the handlers below.
            gameView.ViewEventInvestorRewardClaimRequested?.Invoke(EventDataPool.instance.GetViewEventInvestorRewardClaimRequestedData((int)claimView.ClaimState));
        }

        public static void OnClaimButtonClick(GardenGame game, GardenGameView gameView, InvestorRewardClaimView claimView)
        {
            claimView.ClaimState = InvestorRewardClaimView.ClaimRewardState.NormalClaim;
            claimView.RequestClose();
        }

        public static void OnPremiumClaimButtonClick(GardenGame game, GardenGameView gameView, InvestorRewardClaimView claimView)
        {
            // The gem cost checked here is the same 25 gems shown on the button in Initialize.
            // When the check fails, the state is not changed and the popup is not closed.
            if (ViewStoreUtil.CheckIsHaveEnoughAndOpenStoreIfNeeded(game, gameView, LootChest.ChestGems(25)))
            {
                claimView.ClaimState = InvestorRewardClaimView.ClaimRewardState.PremiumClaim;
                claimView.RequestClose();
            }
        }


        #endregion
    }
}
