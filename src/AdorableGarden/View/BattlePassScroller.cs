using I2.Loc;
using Miraren.AdorableGarden.Loot;
using Miraren.UI;
using System.Linq;
using System;
using UnityEngine.UI;
using UnityEngine;
using echo17.EnhancedUI.EnhancedGrid;
using echo17.EnhancedUI.Helpers;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// BattlePassScroller; BattlePassScrollerExt holds its logic.
    /// </summary>
    public class BattlePassScroller : MonoBehaviour
    {
        Model.GardenGame game;
        GardenGameView gameView;

        public void OnInitialize(Model.GardenGame game, GardenGameView gameView, bool isDelayLoad, bool isKeepPosition)
        {
            this.game = game;
            this.gameView = gameView;
            BattlePassScrollerExt.OnInitialize(game, gameView, this, isDelayLoad, isKeepPosition);
        }

        public void OnPostInitialize() => BattlePassScrollerExt.OnPostInitialize(game, gameView, this);

        public void InitializeData(Model.GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            BattlePassScrollerExt.InitializeData(game, gameView, this);
        }

        public void UpdateProgress(int curBattlePassPoint) => BattlePassScrollerExt.UpdateProgress(game, gameView, this, curBattlePassPoint);

        public void ScrollTo(int rewardTierIndex, Action doneCallback) => BattlePassScrollerExt.ScrollTo(game, gameView, this, rewardTierIndex, doneCallback);

        public void ScrollToIfNotVisible(int rewardTierIndex, Action doneCallback) => BattlePassScrollerExt.ScrollToIfNotVisible(game, gameView, this, rewardTierIndex, doneCallback);

        public BattlePassItemCellView GetCellView(int rewardTierIndex) => BattlePassScrollerExt.GetCellView(game, gameView, this, rewardTierIndex);

        public EnhancedGridCell GetCellPrefab(int dataIndex) => BattlePassScrollerExt.GetCellPrefab(game, gameView, this, dataIndex);

        public int GetCellCount(EnhancedGrid grid) => BattlePassScrollerExt.GetCellCount(game, gameView, this, grid);

        public void UpdateCell(EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout) => BattlePassScrollerExt.UpdateCell(game, gameView, this, grid, cell, dataIndex, repeatIndex, cellLayout, groupLayout);
    }
}
