/*
 * Fills one row of the battle-pass reward track from a tier index and the current point total. It
 * sets the connector bars, the tier status panel with its unlock-tier button, and the free and
 * premium reward slots. OnInitialize runs the progress step, then the item step twice, once per
 * track; UpdateProgress repeats the whole initialization. Every step reads tiers from the season
 * returned by GetActive, so the index must be valid for that season's rewardTiers. Clicks do not
 * change the model here: they pass the tier index to the cell's callbacks, and the claim handlers
 * lock their button first.
 */
using BattlePassSeasonData = Miraren.TravellersCafe.Template.BattlePassSeasonData;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using Miraren.UI;
using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    public static class BattlePassItemCellViewController
    {
        public static void OnInitialize(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, BattlePassItemCellView cellView, int rewardTierIndex, int curBattlePassPoint)
        {
            InitializeProgress(game, gameView, cellView, rewardTierIndex, curBattlePassPoint);
            InitializeItem(game, gameView, cellView, rewardTierIndex, curBattlePassPoint, false);
            InitializeItem(game, gameView, cellView, rewardTierIndex, curBattlePassPoint, true);
        }

        public static void UpdateProgress(CoreGame game, CoreGameView gameView, BattlePassItemCellView cellView, int rewardTierIndex, int curBattlePassPoint)
        {
            OnInitialize(game, gameView, cellView, rewardTierIndex, curBattlePassPoint);
        }

        public static void OnUnlockTierButtonClick(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, BattlePassItemCellView cellView, int rewardTierIndex)
        {
            // Invoked only when a listener is attached; the cell itself performs no unlock.
            cellView.onUnlockTierRequested?.Invoke(rewardTierIndex);
        }
     
        public static void OnFreeClaimButtonClick(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, BattlePassItemCellView cellView, int rewardTierIndex)
        {
            // Locking before the callback blocks a second tap on the same claim; the next
            // re-initialization sets the button back to Normal.
            cellView.freeClaimButton.buttonState = ButtonState.Locked;
            cellView.onFreeRewardClaimRequested?.Invoke(rewardTierIndex);
        }
     
        public static void OnPremiumClaimButtonClick(Miraren.TravellersCafe.Core.CoreGame game, CoreGameView gameView, BattlePassItemCellView cellView, int rewardTierIndex)
        {
            cellView.premClaimButton.buttonState = ButtonState.Locked;
            cellView.onPremRewardClaimRequested?.Invoke(rewardTierIndex);
        }

        #region Private functions

        static void InitializeProgress(CoreGame game, CoreGameView gameView, BattlePassItemCellView cellView, int rewardTierIndex, int curBattlePassPoint)
        {
            var activeBattlePass = BattlePassSeasonData.GetActive();
            // The index is not range-checked, so the caller must pass one inside rewardTiers.
            var tier = activeBattlePass.rewardTiers[rewardTierIndex];

            // The neighbour tiers are null at either end of the track, which hides the matching
            // connector bar below.
            var prevTier = rewardTierIndex > 0 ? activeBattlePass.rewardTiers[rewardTierIndex - 1] : null;
            var nextTier = rewardTierIndex < activeBattlePass.rewardTiers.Length - 1 ? activeBattlePass.rewardTiers[rewardTierIndex + 1] : null;

            var battlePoints = curBattlePassPoint;

            #region Update Progress Bar Tops and Bots

            if (prevTier == null)
            {
                cellView.topProgressBar.gameObject.SetActive(false);
            }
            else
            {
                cellView.topProgressBar.gameObject.SetActive(true);

                // Calc middle of prev tier
                float maxPoints = (tier.req - prevTier.req) / 2.0f;
                var midPointOfPrevTier = prevTier.req + maxPoints;

                cellView.topProgressBar.UpdateMaxValue(0, maxPoints);
                cellView.topProgressBar.UpdateValue(0, battlePoints - midPointOfPrevTier);
            }

            if (nextTier == null)
            {
                cellView.botProgressBar.gameObject.SetActive(false);
            }
            else
            {
                cellView.botProgressBar.gameObject.SetActive(true);

                // Calc middle of next tier
                float maxPoints = (nextTier.req - tier.req) / 2.0f;

                cellView.botProgressBar.UpdateMaxValue(0, maxPoints);
                cellView.botProgressBar.UpdateValue(0, battlePoints - tier.req);
            }
            #endregion

            #region Update Profile Info Panel
            // A reached tier, and the first tier whatever the points, shows only the completed
            // panel, and the rest of the panel setup is skipped.
            if (battlePoints >= tier.req || prevTier == null)
            {
                cellView.completedPanel.SetActive(true);
                cellView.incompletePanel.SetActive(false);
                cellView.inProgressPanel.SetActive(false);

                return;
            }

            cellView.completedPanel.SetActive(false);
            cellView.incompletePanel.SetActive(true);

            // The tier number is hidden by default and shown again only in the branch for points
            // still below the previous tier.
            cellView.tierNumText.gameObject.SetActive(false);

            // Once points reach the previous tier's req, progress is shown as points since that
            // tier over the gap. Example: previous 100, this 200, 150 points shows 50 of 100.
            if (battlePoints >= prevTier.req)
            {
                // 2nd half
                cellView.inProgressPanel.SetActive(true);

                cellView.progressText.SetMultiValue(0, battlePoints - prevTier.req);
                cellView.progressText.SetMultiValue(1, tier.req - prevTier.req);

                // The unlock button is enabled, with its cost shown, only when the season defines
                // a tier unlock cost.
                if (activeBattlePass.tierUnlockCost != null)
                {
                    cellView.unlockTierButton.buttonState = ButtonState.Normal;

                    cellView.uiUnlockCost.gameObject.SetActive(true);
                    cellView.uiUnlockCost.Initialize(game, gameView, activeBattlePass.tierUnlockCost);
                }
                else
                {
                    cellView.unlockTierButton.buttonState = ButtonState.Locked;
                    cellView.uiUnlockCost.gameObject.SetActive(false);
                }
            }
            else
            {
                // 1st half
                cellView.inProgressPanel.SetActive(false);

                // Points are still below the previous tier's req here, so unlocking is off and the
                // 1-based tier number is shown; index 4 displays 5.
                cellView.unlockTierButton.buttonState = ButtonState.Locked;
                cellView.uiUnlockCost.gameObject.SetActive(false);

                // Set Tier display
                cellView.tierNumText.gameObject.SetActive(true);
                cellView.tierNumText.SetValue(rewardTierIndex + 1);
            }

            #endregion
        }

        static void InitializeItem(CoreGame game, CoreGameView gameView, BattlePassItemCellView cellView, int rewardTierIndex, int battlePassPoints, bool isPremium)
        {
            var activeBattlePass = BattlePassSeasonData.GetActive();
            var tier = activeBattlePass.rewardTiers[rewardTierIndex];

            // Completion depends only on the points compared with this tier's requirement.
            var isCompleted = battlePassPoints >= tier.req;

            #region Premium Item

            if (isPremium)
            {
                if (tier.premItem != null)
                {
                    cellView.premItemPanel.SetActive(true);
                    cellView.premChestInfo.SetChest(game, gameView, tier.premItem);

                    // Premium claim state is shown only for a premium level above zero; otherwise
                    // the slot shows locked and incomplete.
                    if (game.battlePassManager.GetPremiumLvl() > 0)
                    {
                        cellView.premLockedPanel.SetActive(false);

                        int latestPremClaimed = game.battlePassManager.GetPremClaimed();
                        // Claims are sequential, and the claimed value is an index. With latest
                        // claimed 3, only index 4 can be claimed, once completed, and indexes 0 to
                        // 3 show as claimed.
                        bool canClaim = isCompleted && rewardTierIndex == latestPremClaimed + 1;

                        cellView.premIncompletePanel.SetActive(!isCompleted);
                        cellView.premICanClaimPanel.SetActive(canClaim);
                        // Setting Normal on every refresh undoes the lock set by the claim click.
                        cellView.premClaimButton.buttonState = ButtonState.Normal;
                        cellView.premClaimedPanel.SetActive(rewardTierIndex <= latestPremClaimed);
                    }
                    else
                    {
                        cellView.premLockedPanel.SetActive(true);
                        cellView.premIncompletePanel.SetActive(true);
                        cellView.premICanClaimPanel.SetActive(false);
                        cellView.premClaimedPanel.SetActive(false);
                    }
                }
                else
                {
                    cellView.premItemPanel.SetActive(false);
                }
                // The premium pass returns here, so each call configures exactly one track.
                return;
            }
            #endregion
            #region Free Item

            if (tier.freeItem != null)
            {
                cellView.freeItemPanel.SetActive(true);
                cellView.freeChestInfo.SetChest(game, gameView, tier.freeItem);

                // The free track follows the same sequential rule as premium, but without any
                // pass-ownership check.
                int latestFreeClaimed = game.battlePassManager.GetFreeClaimed();
                bool canClaim = isCompleted && rewardTierIndex == latestFreeClaimed + 1;

                cellView.freeIncompletePanel.SetActive(!isCompleted);
                cellView.freeCanClaimPanel.SetActive(canClaim);
                cellView.freeClaimButton.buttonState = ButtonState.Normal;
                cellView.freeClaimedPanel.SetActive(rewardTierIndex <= latestFreeClaimed);
            }
            else
            {
                cellView.freeItemPanel.SetActive(false);
            }
            #endregion
        }

        #endregion
    }

}
