using System;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// BattlePassItemCellView; BattlePassItemCellViewExt holds its logic.
    /// </summary>
    public class BattlePassItemCellView : EnhancedGridCell
    {
        Model.GardenGame game;
        GardenGameView gameView;

        public void Initialize(Model.GardenGame game, GardenGameView gameView, string battlePassId, int rewardTierIndex, int curBattlePassPoint)
        {
            this.game = game;
            this.gameView = gameView;
            BattlePassItemCellViewExt.Initialize(game, gameView, this, battlePassId, rewardTierIndex, curBattlePassPoint);
        }

        public void UpdateProgress(int curBattlePassPoint) => BattlePassItemCellViewExt.UpdateProgress(game, gameView, this, curBattlePassPoint);

        public void OnBattlePassPointReceived(int oldValue, int newValue, long timeStamp) => BattlePassItemCellViewExt.OnBattlePassPointReceived(game, gameView, this, oldValue, newValue, timeStamp);

        public void OnUnlockTierButtonClick() => BattlePassItemCellViewExt.OnUnlockTierButtonClick(game, gameView, this);

        public void OnFreeClaimButtonClick() => BattlePassItemCellViewExt.OnFreeClaimButtonClick(game, gameView, this);

        public void OnPremiumClaimButtonClick() => BattlePassItemCellViewExt.OnPremiumClaimButtonClick(game, gameView, this);
    }
}
