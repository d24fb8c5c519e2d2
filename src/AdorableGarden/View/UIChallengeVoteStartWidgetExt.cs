/*
 * Drives the vote-start widget from the game's next-vote timestamp. A value of 0 or less means
 * voting is available, so the vote panel shows. A positive value shows a countdown instead.
 * Initialize and every OnUpdateFourFPS tick redo this choice, so the widget flips back to the vote
 * panel once the model clears the timestamp.
 */
namespace Miraren.AdorableGarden.View
{
    using Miraren.AdorableGarden.AI; using Miraren.AdorableGarden.Model; using Miraren.AdorableGarden.Template; using System;
    public static class UIChallengeVoteStartWidgetExt
    {
        public static void Initialize(HouseGame game, HouseGameView gameView, UIChallengeVoteStartWidget voteWidget, HouseChallengeEventDef eventDef, HouseChallengeDef def)
        {
            // The base-reward panel is filled only when voting is available at setup time.
            if (game.GetChallengeHouseNextVoteAt() <= 0)
            {
                voteWidget.rewardPanel.SetActive(true);
                voteWidget.uiReward.Initialize(game, gameView, ChallengeHouseAISubControllerExt.GetVoteBaseRewards());
            }
            UpdateTimer(game, gameView, voteWidget);
        }

        public static void OnUpdateFourFPS(HouseGame game, HouseGameView gameView, UIChallengeVoteStartWidget voteWidget)
        {
            UpdateTimer(game, gameView, voteWidget);
        }

        public static void OnVoteButtonClick(HouseGame game, HouseGameView gameView,

            UIChallengeVoteStartWidget voteWidget)
        {
            // Passes the challenge house id, or null when the widget has no ChallengeDef.
            voteWidget.onButtonClick?.Invoke(voteWidget.ChallengeDef?.GetChallengeHouseId());
        }

        private static void UpdateTimer(HouseGame game, HouseGameView gameView, UIChallengeVoteStartWidget voteWidget)
        {
            // avoid NPE or stale display after modelReset
            if (game == null)
            {
                return;
            }

            var nextVoteAt = game.GetChallengeHouseNextVoteAt();
            // Example: nextVoteAt 1000 at server time 940 leaves a diff of 60 seconds, shown as a
            // one-minute countdown.
            if (nextVoteAt > 0)
            {
                voteWidget.votePanel.SetActive(false);
                voteWidget.timerPanel.SetActive(true);

                var diff = nextVoteAt - ServerTimeSubManager.serverTimeUtc.ToUnixTimeSeconds();
                var diffSpan = TimeSpan.FromSeconds(diff);
                voteWidget.timerText.SetText(TimeUtil.GetTimeSpanString(diffSpan, TimeUtil.TimeSpanFormat.DHMSense), true);
            }
            else
            {
                voteWidget.votePanel.SetActive(true);
                voteWidget.timerPanel.SetActive(false);
            }
        }
    }
}
