using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Analytics;
using System.Collections.Generic;
using System;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The battle pass screen: the task widget (questView) and the tier widget, to which
    /// BattlePassViewExt routes the model's events.
    /// </summary>
    public partial class BattlePassView : UIOverlay
    {
        public BattlePassTaskWidget questView;
        public BattlePassWidget battlePassWidget;
        public string BattlePassId;

        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView, string battlePassId)
        {
            this.game = game;
            this.gameView = gameView;
            BattlePassId = battlePassId;
            BattlePassViewExt.Initialize(game, gameView, this, battlePassId);
        }

        public void OnUpdate(float deltaTime) => BattlePassViewExt.OnUpdate(game, gameView, this, deltaTime);

        public void OnUpdateFourFPS() => BattlePassViewExt.OnUpdateFourFPS(game, gameView, this);

        public void OnUnload() => BattlePassViewExt.OnUnload(game, gameView, this);

        public void OnModelEventBattlePassTaskAdded(ModelEventBattlePassTaskAddedData eventData) => BattlePassViewExt.OnModelEventBattlePassTaskAdded(game, gameView, this, eventData);

        public void OnModelEventBattlePassTaskProgressed(ModelEventBattlePassTaskProgressedData eventData) => BattlePassViewExt.OnModelEventBattlePassTaskProgressed(game, gameView, this, eventData);

        public void OnModelEventBattlePassTaskCompleted(ModelEventBattlePassTaskCompletedData eventData) => BattlePassViewExt.OnModelEventBattlePassTaskCompleted(game, gameView, this, eventData);

        public void OnModelEventSkyStorePurchased(ModelEventSkyStorePurchasedData eventData) => BattlePassViewExt.OnModelEventSkyStorePurchased(game, gameView, this, eventData);

        public void OnModelEventBattlePassTierRewardsClaimed(ModelEventBattlePassTierRewardsClaimedData eventData) => BattlePassViewExt.OnModelEventBattlePassTierRewardsClaimed(game, gameView, this, eventData);

        public void OnModelEventBattlePassPointsUpdated(ModelEventBattlePassPointsUpdatedData eventData) => BattlePassViewExt.OnModelEventBattlePassPointsUpdated(game, gameView, this, eventData);
    }
}
