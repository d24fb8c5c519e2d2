/*
 * Shows the claims left on the pass and a countdown to the next claim. Both are recomputed from
 * the game on initialize and again on each OnUpdateFourFPS call. Both panels are hidden whenever
 * GetClaimsLeft returns zero or less.
 */
using I2.Loc;
using Miraren.AdorableGarden;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;
using System;
using UnityEngine;

namespace Miraren.AdorableGarden.View {
    public static class StoreItemInfoSkipItPassExt {
        public static void OnInitialize(BaseGame game, BaseGameView gameView, StoreItemInfoSkipItPass itemInfo) {
            UpdateClaims(game, gameView, itemInfo);
            UpdateTimer(game, gameView, itemInfo);
        }

        public static void OnUpdateFourFPS(BaseGame game, BaseGameView gameView, StoreItemInfoSkipItPass itemInfo) {
            UpdateClaims(game, gameView, itemInfo);
            UpdateTimer(game, gameView, itemInfo);
        }

        private static void UpdateClaims(BaseGame game, BaseGameView gameView, StoreItemInfoSkipItPass itemInfo) {
            int claimsLeft = game.GetClaimsLeft();

            if (claimsLeft <= 0) {
                itemInfo.claimsLeftPanel.SetActive(false);
            } else {
                itemInfo.claimsLeftPanel.SetActive(true);
                itemInfo.claimsLeftText.SetText((string)new StringParamLoc(ScriptLocalization.Common.ClaimsLeft, claimsLeft));
            }
        }

        private static void UpdateTimer(BaseGame game, BaseGameView gameView, StoreItemInfoSkipItPass itemInfo) {
            int claimsLeft = game.GetClaimsLeft();

            if (claimsLeft <= 0) {
                itemInfo.nextTimerPanel.SetActive(false);
            } else {
                itemInfo.nextTimerPanel.SetActive(true);

                // GetNextClaimAt is subtracted from the server time in Unix seconds, so it is read
                // as epoch seconds.
                long claimableAt = game.GetNextClaimAt();
                long currentEpochTimeSeconds = ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
                // A claim time already passed gives a negative difference, which is clamped so the
                // timer shows zero. For example, 3725 seconds left becomes a span of 1 hour, 2
                // minutes and 5 seconds, formatted as HourMinSec.
                long secondsLeft = claimableAt - currentEpochTimeSeconds;
                if (secondsLeft <= 0) {
                    secondsLeft = 0;
                }

                string displayTime = TimeUtil.GetTimeSpanString(TimeSpan.FromSeconds(secondsLeft), TimeUtil.TimeSpanFormat.HourMinSec);
                itemInfo.nextTimer.SetText(displayTime);
            }
        }
    }
}
