/*
 * Keeps the battle pass HUD button in step with the player's current pass. OnInitialize stores the
 * pass id and shows the button only when a definition exists. OnUpdateFourFPS runs that
 * initialization again whenever the pass id changes, and otherwise refreshes the timer and alerts
 * while the button is visible. UpdateTimer hides the button once the pass end time has passed.
 * UpdateAlerts decides between a "new" badge and a claimable-reward alert. A click only raises
 * ViewEventBattlePassOpenRequested.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.View;
using Miraren.Util.Config;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class BattlePassHudButtonExt
    {
        public static void OnInitialize(GardenGame game, GardenGameView gameView, BattlePassHudButton hudButton)
        {
            // The id is cached on the button so OnUpdateFourFPS can detect a pass change by
            // comparing it with the manager's current id.
            hudButton.BattlePassId = game.battlePassManager?.battlePassId;
            BattlePassDef battlePassDef = BattlePassDef.GetById(hudButton.BattlePassId);
            if (battlePassDef == null)
            {
                hudButton.gameObject.SetActive(false);
                return;
            }
            
            hudButton.gameObject.SetActive(true);
            // UpdateTimer may hide the button again right after it was shown, if the pass has
            // already ended.
            UpdateTimer(game, gameView, hudButton);
            UpdateAlerts(game, gameView, hudButton);
        }

        public static void OnUpdateFourFPS(GardenGame game, GardenGameView gameView, BattlePassHudButton hudButton)
        {
            if (hudButton.BattlePassId != game.battlePassManager?.battlePassId)
            {
                hudButton.OnInitialize(game, gameView);
                return;
            }

            // A hidden button, whether it has no definition or has expired, stops refreshing until
            // the pass id changes.
            if (!hudButton.gameObject.activeSelf)
            {
                return;
            }
            
            UpdateTimer(game, gameView, hudButton);
            UpdateAlerts(game, gameView, hudButton);
        }

        public static void OnButtonClick(GardenGame game, GardenGameView gameView, BattlePassHudButton hudButton)
        {
            gameView.ViewEventBattlePassOpenRequested?.Invoke(EventDataPool.instance.GetViewEventBattlePassOpenRequestedData());
        }

        private static void UpdateAlerts(GardenGame game, GardenGameView gameView, BattlePassHudButton hudButton)
        {
            // When this config flag is on and the pass event has never been opened, the "new"
            // badge takes priority. Any claim alert is removed, with a "Stop" trigger, and the
            // claim checks are skipped.
            if (ConfigUtilExt.IsMay2025_LiveOpsAlertNew())
            {
                bool show = !game.battlePassManager.wasEventOpened;
                hudButton.anchorNew?.AddOrRemoveChild(show);
                if (show)
                {
                    if (hudButton.anchorAlert.IsHaveChild)
                    {
                        hudButton.anchorAlert.AddOrRemoveChild(false);
                        hudButton.alertAnim.SetTrigger("Stop");
                    }
                    return;
                }
            }

            bool canClaim = false;
            if (game.battlePassManager?.tasks != null)
            {
                // Only the first three tasks are checked. The first one that is complete (count at
                // or above target) and not yet claimed makes the alert show.
                for (int i = 0; i < game.battlePassManager.tasks.Count; i++)
                {
                    if (i >= 3)
                    {
                        break;    
                    }
                    
                    BPTask task = game.battlePassManager.tasks[i];
                    if (!task.isRewardClaimed && task.count >= task.target)
                    {
                        canClaim = true;
                        break;
                    }
                }
            }

            if (!canClaim)
            {
                // Expired passes with unclaimed rewards also show the alert, before the current
                // pass tiers are scanned.
                if (game.IsHaveExpiredBattlePassRewardsToClaim())
                {
                    canClaim = true;
                }
                else
                {
                    BattlePassDef battlePassDef = BattlePassDef.GetById(game.battlePassManager?.battlePassId);
                    if (battlePassDef != null)
                    {
                        bool doesActivePassExist = game.battlePassManager.GetPremiumLvl() > 0;
                        int battlePassScore = game.battlePassManager.GetBattlePassPoints();
                        
                        /*
                         * Player can get reward with a normal battle pass before she buys prem battle pass, so we need to check regardless of *fullPass* value.
                         * If she did not claim a reward, then she won't reach these levels.
                         */
                        int lastClaimedTier = Mathf.Min(
                            game.battlePassManager.GetFreeClaimed(),
                            game.battlePassManager.GetPremClaimed());

                        // Clamped so that a negative claimed count starts the scan at tier 0.
                        lastClaimedTier = Mathf.Max(0, lastClaimedTier);
                        
                        // Tiers are scanned from the lower of the free and premium claimed counts,
                        // stopping at the first tier the points do not reach. Example: free
                        // claimed 2, premium claimed 1, 500 points, tier requirements
                        // 0/100/200/300/600. The scan starts at 1. Tier 2 counts for a premium
                        // holder (2 > 1). Without premium, tier 3 counts (3 > 2).
                        for (int i = lastClaimedTier; i < battlePassDef.rewardTiers.Length; i++)
                        {
                            BattlePassRewardTier rewardTier = battlePassDef.rewardTiers[i];
                            if (battlePassScore < rewardTier.req)
                            {
                                break;
                            }

                            if (i > game.battlePassManager.GetFreeClaimed() || (doesActivePassExist && i > game.battlePassManager.GetPremClaimed()))
                            {
                                canClaim = true;
                                break;
                            }
                        }
                    }
                }
            }
            
            // The alert is only changed when its state flips, so the animation trigger is not
            // fired again on every tick.
            if (hudButton.anchorAlert.IsHaveChild != canClaim)
            {
                hudButton.anchorAlert.AddOrRemoveChild(canClaim);
                
                hudButton.alertAnim.SetTrigger(canClaim ? "Reset" : "Stop");
                
                // The "CanClaim" and "NoClaim" text objects are optional, and each one is toggled
                // only if it exists.
                ObjectData objectData = hudButton.GetComponent<ObjectData>();
                GameObject canClaimTexts = objectData.GetData("CanClaim");
                if (canClaimTexts != null)
                {
                    canClaimTexts.SetActive(canClaim);
                }
                GameObject noClaimTexts = objectData.GetData("NoClaim");
                if (noClaimTexts != null)
                {
                    noClaimTexts.SetActive(!canClaim);
                }
            }
        }

        private static void UpdateTimer(GardenGame game, GardenGameView gameView, BattlePassHudButton hudButton)
        {
            BattlePassDef battlePassDef = BattlePassDef.GetById(hudButton.BattlePassId);
            if (battlePassDef != null)
            {
                // endAt is in Unix seconds, and it is compared with server time, not the device
                // clock.
                System.TimeSpan remainingTime = System.DateTimeOffset.FromUnixTimeSeconds(battlePassDef.endAt)
                                                - ServerTimeSubManager.serverTimeUtc;
                
                if (remainingTime <= System.TimeSpan.Zero)
                {
                    hudButton.gameObject.SetActive(false);
                }
                else
                {
                    hudButton.gameObject.SetActive(true);
                    
                    hudButton.timerText.SetText(remainingTime.GetTimeSpanString(
                        TimeUtil.TimeSpanFormat.DaysHour));
                }
            }
        }
    }
}
