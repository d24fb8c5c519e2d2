/*
 * Top-level glue for the battle pass overlay. It initializes its two children, the quest panel and
 * the tier widget, and forwards frame updates and slower-tick updates to them. It also routes each
 * model event to the child that handles it. On the slower tick it first checks the active pass's
 * end time and closes the view once that time has passed, skipping child updates. Initialization
 * also logs a start event for analytics when the manager has a pass id and the pass is not yet
 * marked as opened.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Analytics;
using System;
using System.Collections.Generic;

namespace Miraren.AdorableGarden.View
{
    public static class BattlePassViewExt
    {
        public static void Initialize(GardenGame game, GardenGameView gameView, BattlePassView battlePassView, string battlePassId)
        {
            // The id comes from the manager, not from the battlePassId argument. A missing manager
            // or id is passed in as an empty string, and logging runs only when the normalized
            // result is non-empty and wasEventOpened is false.
            var analyticsBattlePassId = AnalyticsEventIdUtil.Normalize(game.battlePassManager?.battlePassId ?? "", false);
            if (!string.IsNullOrEmpty(analyticsBattlePassId) && !game.battlePassManager.wasEventOpened)
            {
                SkyAnalyticsSubManager.LogCustomEvent("BattlePassStarted", new KeyValuePair<string, object>("battlePassId", analyticsBattlePassId));
            }

            battlePassView.questView.Initialize(game, gameView);
            battlePassView.battlePassWidget.Initialize(game, gameView, battlePassId);
        }

        public static void OnUpdate(GardenGame game, GardenGameView gameView, BattlePassView battlePassView, float deltaTime)
        {
            BattlePassWidgetExt.OnUpdate(game, gameView, battlePassView, battlePassView.battlePassWidget, deltaTime);
        }

        public static void OnUpdateFourFPS(GardenGame game, GardenGameView gameView, BattlePassView battlePassView)
        {
            // Uses BattlePassDef.GetActive for the end time, while the tier widget's own timer
            // uses the definition looked up by its BattlePassId.
            var remainingTime = DateTimeOffset.FromUnixTimeSeconds(BattlePassDef.GetActive().endAt) - ServerTimeSubManager.serverTimeNow;
            if (remainingTime < TimeSpan.Zero)
            {
                // After the end time the view asks to close and returns, so neither child is
                // updated on that tick.
                battlePassView.RequestClose();
                return;
            }


            BattlePassTaskWidgetExt.OnUpdateFourFPS(game, gameView, battlePassView.questView);
            BattlePassWidgetExt.OnUpdateFourFPS(game, gameView, battlePassView.battlePassWidget);
        }

        public static void OnUnload(GardenGame game, GardenGameView gameView, BattlePassView battlePassView)
        {
            battlePassView.questView.Unload();
            battlePassView.battlePassWidget.Unload();
        }

        public static void OnModelEventBattlePassTaskAdded(GardenGame game, GardenGameView gameView, BattlePassView battlePassView, ModelEventBattlePassTaskAddedData eventData)
        {
            BattlePassTaskWidgetExt.OnModelEventBattlePassTaskAdded(game, gameView, battlePassView.questView, eventData);
        }

        public static void OnModelEventBattlePassTaskProgressed(GardenGame game, GardenGameView gameView, BattlePassView battlePassView, ModelEventBattlePassTaskProgressedData eventData)
        {
            BattlePassTaskWidgetExt.OnModelEventBattlePassTaskProgressed(game, gameView, battlePassView.questView, eventData);
        }

        public static void OnModelEventBattlePassTaskCompleted(GardenGame game, GardenGameView gameView, BattlePassView battlePassView, ModelEventBattlePassTaskCompletedData eventData)
        {
            BattlePassTaskWidgetExt.OnModelEventBattlePassTaskCompleted(game, gameView, battlePassView.questView, eventData);
        }

        public static void OnModelEventSkyStorePurchased(GardenGame game, GardenGameView gameView, BattlePassView battlePassView, ModelEventSkyStorePurchasedData eventData)
        {
            // Purchases of other offers are ignored here, and BattlePassWidgetExt repeats the same
            // offer check.
            if (eventData.offerId != battlePassView.BattlePassId)
            {
                return;
            }

            BattlePassWidgetExt.OnModelEventSkyStorePurchased(game, gameView, battlePassView.battlePassWidget, eventData);
        }

        public static void OnModelEventBattlePassTierRewardsClaimed(GardenGame game, GardenGameView gameView, BattlePassView battlePassView, ModelEventBattlePassTierRewardsClaimedData eventData)
        {
            BattlePassWidgetExt.OnModelEventBattlePassTierRewardsClaimed(game, gameView, battlePassView.battlePassWidget, eventData);
        }

        public static void OnModelEventBattlePassPointsUpdated(GardenGame game, GardenGameView gameView, BattlePassView battlePassView, ModelEventBattlePassPointsUpdatedData eventData)
        {
            BattlePassWidgetExt.OnModelEventBattlePassPointsUpdated(game, gameView, battlePassView.battlePassWidget, eventData);
        }
    }
}
