/*
 * Drives the battle-pass entry button. OnInitialize stores the battle pass id the button reflects.
 * It hides the button when no season data matches that id, and otherwise refreshes the countdown
 * and the claim alert. OnUpdateFourFPS repeats that refresh, and runs the whole initialization
 * again whenever the manager's id differs from the stored one, so a season switch is picked up
 * without a dedicated event. Purchases of the current pass, tier claims and point updates also run
 * initialization again. A click only raises a view event asking the game view to open the battle
 * pass.
 */
using BattlePassSeasonData = Miraren.TravellersCafe.Template.BattlePassSeasonData;
using Miraren.TravellersCafe.EventsData;
using System;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public static class BattlePassButtonViewController
    {
        public static void OnInitialize(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, BattlePassButtonView buttonView)
        {
            // The id is stored even when null, and every later tick compares against it to detect
            // a season switch.
            buttonView.BattlePassId = game.battlePassManager?.battlePassId;

            var storyData = BattlePassSeasonData.GetById(buttonView.BattlePassId);
            // With no season data for the id, the button is hidden and the timer and alert are
            // left untouched.
            if (storyData == null)
            {
                buttonView.gameObject.SetActive(false);
                return;
            }

            buttonView.gameObject.SetActive(true);

            UpdateTimer(game, gameView, buttonView);
            UpdateAlert(game, buttonView);
        }

        public static void OnUpdateFourFPS(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, BattlePassButtonView buttonView)
        {
            // When the manager's id changes or becomes null, everything is rebuilt instead of only
            // refreshing timer and alert.
            if (buttonView.BattlePassId != game.battlePassManager?.battlePassId)
            {
                OnInitialize(game, gameView, buttonView);
                return;
            }

            UpdateTimer(game, gameView, buttonView);
            UpdateAlert(game, buttonView);
        }

        public static void OnButtonClick(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, BattlePassButtonView buttonView)
        {
            gameView.OnViewEventBattlePassOpenRequested(EventDataPool.instance.GetViewEventBattlePassOpenRequestedData());
        }

        public static void OnModelEventGeneralStorePurchaseDone(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, BattlePassButtonView buttonView, Miraren.TravellersCafe.EventsData.ModelEventGeneralStorePurchaseDoneData eventData)
        {
            // Only a purchase whose offer id equals the current battle pass id causes a rebuild;
            // other purchases are ignored.
            if (eventData.offerId != game.battlePassManager?.battlePassId)
                return;

            OnInitialize(game, gameView, buttonView);
        }

        public static void OnModelEventBattlePassTierRewardsClaimed(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, BattlePassButtonView buttonView, Miraren.TravellersCafe.EventsData.ModelEventBattlePassTierRewardsClaimedData eventData)
        {
            // A claim changes the claimed-tier counts that UpdateAlert reads, so rebuilding
            // refreshes the alert.
            OnInitialize(game, gameView, buttonView);
        }

        public static void OnModelEventBattlePassPointsUpdated(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, BattlePassButtonView buttonView, Miraren.TravellersCafe.EventsData.ModelEventBattlePassPointsUpdatedData eventData)
        {
            OnInitialize(game, gameView, buttonView);
        }

        private static void UpdateTimer(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, BattlePassButtonView buttonView)
        {
            // The timer follows the season from GetActive, not the season looked up by id in
            // OnInitialize.
            var activeBattlePass = BattlePassSeasonData.GetActive();
            if (activeBattlePass != null)
            {

                buttonView.uiTimer.gameObject.SetActive(true);
                buttonView.expiredPanel.SetActive(false);

                // Remaining time is the season end, given in Unix seconds, minus server time; an
                // end 1000 seconds from now gives a span of 1000 seconds.
                var timeLeft = DateTimeOffset.FromUnixTimeSeconds(activeBattlePass.endAt) - ServerTimeSubManager.serverTimeNow;

                // Clamped so an ended but still active season shows zero rather than a negative
                // span.
                if (timeLeft < TimeSpan.Zero)
                {
                    timeLeft = TimeSpan.Zero;
                }

                buttonView.uiTimer.SetTimeSpan(timeLeft);
            }
            else
            {
                // With no active season, the timer is hidden and the expired panel shown instead.
                buttonView.uiTimer.gameObject.SetActive(false);
                buttonView.expiredPanel.SetActive(true);
            }
        }

        private static void UpdateAlert(Miraren.TravellersCafe.Core.CoreGame game, BattlePassButtonView buttonView)
        {
            // Three checks run in order, and each is skipped once an earlier one has set the
            // alert.
            var hasAlert = false;

            #region Check Quests

            if (!hasAlert && game.questManager != null)
            {
                var quest = game.questManager;
                for (int i = 0; i < quest.quests.Count; i++)
                {
                    // Only the first three quests are examined; one raises the alert when its
                    // count has reached its target and its reward is unclaimed.
                    if (i >= 3)
                        break;

                    var item = quest.quests[i];
                    if (!item.isRewardClaimed && item.count >= item.target)
                    {
                        hasAlert = true;
                        break;
                    }
                }
            }
            #endregion

            #region Check Below Expired

            if (!hasAlert)
            {
                // Unclaimed rewards left from an expired pass also raise the alert.
                if (Miraren.TravellersCafe.AI.BattlePassAISubControllerExt.IsHaveExpiredBattlePassRewardsToClaim(game))
                {
                    hasAlert = true;
                }
            }

            #endregion

            #region Check Active and Expiration
            if (!hasAlert)
            {
                var battlePass = BattlePassSeasonData.GetById(game.battlePassManager?.battlePassId);
                if (battlePass != null)
                {
                    var IsHavePremiumPass = game.battlePassManager.GetPremiumLvl() > 0;
                    var battlePoints = game.battlePassManager.GetBattlePassPoints();
                    var freeClaimedTiers = game.battlePassManager.GetFreeClaimed();
                    var premiumClaimedTiers = game.battlePassManager.GetPremClaimed();

                    // Scanning starts at the lower of the two claimed counts, clamped at zero, so
                    // tiers already claimed on both tracks are skipped.
                    var minClaimedTiers = Mathf.Min(freeClaimedTiers, premiumClaimedTiers);
                    minClaimedTiers = Mathf.Max(0, minClaimedTiers);


                    // Only checks for the current retroactive rewards
                    for (int i = minClaimedTiers; i < battlePass.rewardTiers.Length; i++)
                    {
                        var tier = battlePass.rewardTiers[i];
                        // The loop stops at the first tier whose point requirement is not met, so
                        // later tiers are not checked.
                        if (battlePoints < tier.req)
                            break; // No points for this tier

                        // Trace: free claimed 2, premium claimed 1, premium owned, points cover
                        // tiers 0 to 3. The scan starts at 1. At i=1 neither test passes; at i=2,
                        // 2 > 1 on premium sets the alert. Without premium, the alert first fires
                        // at i=3.
                        if (i > freeClaimedTiers || (IsHavePremiumPass && i > premiumClaimedTiers))
                        {
                            hasAlert = true;
                            break;
                        }
                    }
                }
            }
            #endregion

            // Exactly one of the two panels is visible after every refresh.
            buttonView.noClaimPanel.SetActive(!hasAlert);
            buttonView.hasClaimPanel.SetActive(hasAlert);
        }
    }

}
