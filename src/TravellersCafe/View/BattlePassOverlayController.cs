/*
 * Routes the battle-pass overlay's lifecycle and model events to its two child views, the quest
 * list and the battle-pass track. Initialize and unload go straight to both child views. The
 * per-frame update goes only to the track controller. The four-per-second tick first checks the
 * active season's remaining time: it closes the overlay once the season has ended, and otherwise
 * ticks both controllers. Quest events go to the quest controller; purchase, tier-claim and point
 * events go to the track controller, with purchases filtered to the active season's offer id.
 */
using Miraren.TravellersCafe.View; using Miraren; using Miraren.Account; using Miraren.Audio; using Miraren.Loot; using Miraren.TravellersCafe.AI; using Miraren.TravellersCafe.Core; using Miraren.TravellersCafe.EventsData; using Miraren.TravellersCafe.Model; using Miraren.TravellersCafe.Template; using Miraren.UI; using Miraren.UI.MetaUI; using Miraren; using Miraren.Ads; using Miraren.Audio; using Miraren.TravellersCafe.Core; using Miraren.TravellersCafe.EventsData; using Miraren.TravellersCafe.Template; using Miraren.UI; using Miraren.UI.MetaUI;using System;
using System;
namespace Miraren.TravellersCafe.View
{
    public static class BattlePassOverlayController
    {
        /// <summary>
        /// Handle the overlay initialize event
        /// </summary>
        public static void OnInitialize(CoreGame game, CoreGameView gameView, BattlePassOverlay overlay)
        {
            overlay.questView.Initialize(game, gameView);
            overlay.battlePassView.Initialize(game, gameView);
        }

        /// <summary>
        /// Handle the overlay unload event
        /// </summary>
        public static void OnUnload(CoreGame game, CoreGameView gameView, BattlePassOverlay overlay)
        {
            overlay.questView.Unload();
            overlay.battlePassView.Unload();
        }

        /// <summary>
        /// Handle the overlay update event
        /// </summary>
        public static void OnUpdate(CoreGame game, CoreGameView gameView, BattlePassOverlay overlay, float deltaTime)
        {
            // Only the track view gets per-frame updates; the quest view is refreshed on the
            // slower tick.
            BattlePassViewController.OnUpdate(game, gameView, overlay, overlay.battlePassView, deltaTime);
        }

        public static void OnUpdateFourFPS(CoreGame game, CoreGameView gameView, BattlePassOverlay overlay, float deltaTime)
        {
            var activeBattlePass = BattlePassSeasonData.GetActive();
            // Remaining time is computed as on the entry button: the season end in Unix seconds
            // minus server time.
            var timeLeft = DateTimeOffset.FromUnixTimeSeconds(activeBattlePass.endAt) - ServerTimeSubManager.serverTimeNow;

            if (timeLeft < TimeSpan.Zero)
            {
                // Once the season has ended, the overlay closes and neither child view is ticked
                // on that pass.
                overlay.Close();
                return;
            }

            // The quest list is ticked before the track, each with the same delta time.
            BattlePassQuestViewController.OnUpdateFourFPS(game, gameView, overlay.questView, deltaTime);
            BattlePassViewController.OnUpdateFourFPS(game, gameView, overlay.battlePassView, deltaTime);
        }

        public static void OnModelEventNewQuest(CoreGame game, CoreGameView gameView, BattlePassOverlay overlay, ModelEventNewQuestData eventData)
        {
            // Quest events are forwarded unchanged to the quest view's controller.
            BattlePassQuestViewController.OnModelEventNewQuest(game, gameView, overlay.questView, eventData);
        }

        public static void OnModelEventQuestProgressed(CoreGame game, CoreGameView gameView, BattlePassOverlay overlay, ModelEventQuestProgressedData eventData)
        {
            BattlePassQuestViewController.OnModelEventQuestProgressed(game, gameView, overlay.questView, eventData);
        }

        public static void OnModelEventQuestCompleted(CoreGame game, CoreGameView gameView, BattlePassOverlay overlay, ModelEventQuestCompletedData eventData)
        {
            BattlePassQuestViewController.OnModelEventQuestCompleted(game, gameView, overlay.questView, eventData);
        }
        public static void OnModelEventGeneralStorePurchaseDone(CoreGame game, CoreGameView gameView, BattlePassOverlay overlay, ModelEventGeneralStorePurchaseDoneData eventData)
        {
            // Nothing to do here, back to the battlepassoverlay
            if (eventData.offerId != BattlePassSeasonData.GetActive()?.id)
                return;

            // Reached only for a purchase whose offer id equals the active season's id.
            BattlePassViewController.OnModelEventGeneralStorePurchaseDone(game, gameView, overlay.battlePassView, eventData);
        }

        public static void OnModelEventBattlePassTierRewardsClaimed(CoreGame game, CoreGameView gameView, BattlePassOverlay overlay, ModelEventBattlePassTierRewardsClaimedData eventData)
        {
            // Tier claims and point updates are forwarded without filtering.
            BattlePassViewController.OnModelEventBattlePassTierRewardsClaimed(game, gameView, overlay.battlePassView, eventData);
        }

        public static void OnModelEventBattlePassPointsUpdated(CoreGame game, CoreGameView gameView, BattlePassOverlay overlay, ModelEventBattlePassPointsUpdatedData eventData)
        {
            BattlePassViewController.OnModelEventBattlePassPointsUpdated(game, gameView, overlay.battlePassView, eventData);
        }
    }

}
