/*
 * Builds and drives the popup that pays out idle (AFK) rewards. Initialize resets the claim
 * choice, then fills the progress bar, time labels and two paid claim buttons: one costs a watched
 * ad and is labelled with multiplier 2, the other costs 20 gems and is labelled with multiplier 3.
 * Each handler records the choice in ClaimState and raises ViewEventAfkRewardsClaimRequested with
 * that state as an int. When the model reports the claim, the reward flies out from the claim
 * button and the popup asks to close.
 */
using I2.Loc;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    public static class AfkRewardsClaimViewExt
    {
                
        public static void Initialize(GardenGame game, GardenGameView gameView, AfkRewardsClaimView claimView,
            long rewardSec, Numeric.IdleNum rewardCount)
        {
            // Resets the choice on every open, so that OnClose can tell whether a button has
            // already sent a request.
            claimView.ClaimState = AfkRewardsClaimView.ClaimRewardState.None;

            claimView.rewardInfo.Initialize(game, SpecType.IdleNum, rewardCount);
            
            long maxAFKRewardsSec = game.playerStatsManager.GetMaxAFKRewardsSec();
            // The bar's maximum must be set before its value, because the value is measured
            // against the player's AFK cap.
            claimView.progressBar.UpdateMaxValue(maxAFKRewardsSec);
            claimView.progressBar.UpdateValue(rewardSec);
            claimView.claimTimeText.SetText(System.TimeSpan.FromSeconds(rewardSec).GetTimeSpanString(TimeUtil.TimeSpanFormat.TwoLayers));
            claimView.maxTimeText.SetText(System.TimeSpan.FromSeconds(maxAFKRewardsSec).GetTimeSpanString(TimeUtil.TimeSpanFormat.TwoLayers));
            
            claimView.claimButton.button.buttonState = ButtonState.Active;
            claimView.claimButton.Initialize(game, gameView,
                LootChest.ChestWatchAd(1));
            claimView.claimButton.GetButtonText().SetText((string)new StringParamLoc(ScriptLocalization.Common.CollectMultiplier, 2));
            
            claimView.gemClaimButton.button.buttonState = ButtonState.Active;
            claimView.gemClaimButton.Initialize(game, gameView,
                LootChest.ChestGems(20));
            claimView.gemClaimButton.GetButtonText().SetText((string)new StringParamLoc(ScriptLocalization.Common.CollectMultiplier, 3));
        }

        /// <summary>
        /// Closing without choosing still requests a claim, sent with the None state. A close after
        /// a button click sends no second request, because ClaimState is then no longer None.
        /// </summary>
        public static void OnClose(GardenGame game, GardenGameView gameView, AfkRewardsClaimView claimView)
        {
            if (claimView.ClaimState != AfkRewardsClaimView.ClaimRewardState.None)
            {
                return;
            }
            
            gameView.ViewEventAfkRewardsClaimRequested?.Invoke(
                EventDataPool.instance.GetViewEventAfkRewardsClaimRequestedData((int)claimView.ClaimState));
        }

        public static void OnClaimButtonClick(GardenGame game, GardenGameView gameView, AfkRewardsClaimView claimView)
        {
            claimView.ClaimState = AfkRewardsClaimView.ClaimRewardState.X2;
            
            gameView.ViewEventAfkRewardsClaimRequested?.Invoke(
                EventDataPool.instance.GetViewEventAfkRewardsClaimRequestedData((int)claimView.ClaimState));
        }

        public static void OnPremiumClaimButtonClick(GardenGame game, GardenGameView gameView, AfkRewardsClaimView claimView)
        {
            // This must match the ChestGems(20) cost shown on the gem button in Initialize. The
            // two amounts are built separately, so change both together.
            LootChest costChest = LootChest.ChestGems(20);
            // Sends X3 only after the gem check passes. If the check fails, ClaimState stays None,
            // and a later close still requests the base claim.
            if (ViewStoreUtil.CheckIsHaveEnoughAndOpenStoreIfNeeded(game, gameView, costChest, null))
            {
                claimView.ClaimState = AfkRewardsClaimView.ClaimRewardState.X3;
            
                gameView.ViewEventAfkRewardsClaimRequested?.Invoke(
                    EventDataPool.instance.GetViewEventAfkRewardsClaimRequestedData((int)claimView.ClaimState));
            }
        }
        
        public static void OnModelEventAfkRewardsClaimed(GardenGame game, GardenGameView gameView, AfkRewardsClaimView claimView,
            ModelEventAfkRewardsClaimedData eventData)
        {
            // UI camera did not work for unknown reasons. Overlay mode camera should work.
            UnityEngine.Camera uiCamera = claimView.GetCanvas().worldCamera ?? UnityEngine.Camera.main;
            // The fly-up always starts at the ad button, including for gem claims. The button's
            // world position is turned into screen space for the loot animation.
            UnityEngine.Vector2 flyStart = uiCamera.WorldToScreenPoint(claimView.claimButton.transform.position);
            
            global::MetaManager.instance.view.GetSubView<LootGainSubView>().FlyUpLoot(game, gameView,
                eventData.reward, flyStart, null, null, false);
            claimView.RequestClose();
        }
    }
}
