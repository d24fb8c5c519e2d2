using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using Miraren.Util;
using System.Collections.Generic;
using System;
using UnityEngine.Events;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// LootBoxShardCountScroller; LootBoxShardCountScrollerExt holds its logic.
    /// </summary>
    public class LootBoxShardCountScroller : MonoBehaviour
    {
        BaseGame game;
        BaseGameView gameView;

        public void PreInitialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            LootBoxShardCountScrollerExt.PreInitialize(game, gameView, this);
        }

        public void OnInitialize(BaseGame game, BaseGameView gameView, bool isDelayLoad)
        {
            this.game = game;
            this.gameView = gameView;
            LootBoxShardCountScrollerExt.OnInitialize(game, gameView, this, isDelayLoad);
        }

        public void InitializeData(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            LootBoxShardCountScrollerExt.InitializeData(game, gameView, this);
        }

        public void Refresh() => LootBoxShardCountScrollerExt.Refresh(game, gameView, this);

        public void OnPostInitialize() => LootBoxShardCountScrollerExt.OnPostInitialize(game, gameView, this);

        public EnhancedGridCell GetCellPrefab(int dataIndex) => LootBoxShardCountScrollerExt.GetCellPrefab(game, gameView, this, dataIndex);

        public int GetCellCount(echo17.EnhancedUI.EnhancedGrid.EnhancedGrid grid) => LootBoxShardCountScrollerExt.GetCellCount(game, gameView, this, grid);

        public void UpdateCell(echo17.EnhancedUI.EnhancedGrid.EnhancedGrid grid, echo17.EnhancedUI.EnhancedGrid.IEnhancedGridCell cell, int dataIndex, int repeatIndex, echo17.EnhancedUI.EnhancedGrid.CellLayout cellLayout, echo17.EnhancedUI.EnhancedGrid.GroupLayout groupLayout) => LootBoxShardCountScrollerExt.UpdateCell(game, gameView, this, grid, cell, dataIndex, repeatIndex, cellLayout, groupLayout);
    }
}
