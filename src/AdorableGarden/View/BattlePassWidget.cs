using I2.Loc;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.View;
using System;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// BattlePassWidget; BattlePassWidgetExt holds its logic.
    /// </summary>
    public class BattlePassWidget : MonoBehaviour
    {
        GardenGame game;
        GardenGameView gameView;

        public void OnInitialize(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            BattlePassWidgetExt.OnInitialize(game, gameView, this);
        }

        public void OnUnload() => BattlePassWidgetExt.OnUnload(game, gameView, this);

        public void OnUpdate(BattlePassView overlay, float deltaTime) => BattlePassWidgetExt.OnUpdate(game, gameView, overlay, this, deltaTime);

        public void OnUpdateFourFPS() => BattlePassWidgetExt.OnUpdateFourFPS(game, gameView, this);

        public void OnBattlePassPurchaseButtonClick() => BattlePassWidgetExt.OnBattlePassPurchaseButtonClick(game, gameView, this);

        public void OnUnlockTierRequested(int tierIndex) => BattlePassWidgetExt.OnUnlockTierRequested(game, gameView, this, tierIndex);

        public void OnRewardClaimRequested(int tierIndex, bool isPremium) => BattlePassWidgetExt.OnRewardClaimRequested(game, gameView, this, tierIndex, isPremium);

        public void OnLootSendStart() => BattlePassWidgetExt.OnLootSendStart(game, gameView, this);

        public void OnLootReceived() => BattlePassWidgetExt.OnLootReceived(game, gameView, this);

        public void OnModelEventSkyStorePurchased(ModelEventSkyStorePurchasedData eventData) => BattlePassWidgetExt.OnModelEventSkyStorePurchased(game, gameView, this, eventData);

        public void OnModelEventBattlePassTierRewardsClaimed(ModelEventBattlePassTierRewardsClaimedData eventData) => BattlePassWidgetExt.OnModelEventBattlePassTierRewardsClaimed(game, gameView, this, eventData);

        public void OnModelEventBattlePassPointsUpdated(ModelEventBattlePassPointsUpdatedData eventData) => BattlePassWidgetExt.OnModelEventBattlePassPointsUpdated(game, gameView, this, eventData);
    }
}
