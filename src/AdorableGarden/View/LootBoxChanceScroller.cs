using I2.Loc;
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using Miraren.Util;
using Miraren.View;
using System.Collections.Generic;
using System.Linq;
using System;
using UnityEngine;
using echo17.EnhancedUI.EnhancedGrid;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// LootBoxChanceScroller; LootBoxChanceScrollerExt holds its logic.
    /// </summary>
    public class LootBoxChanceScroller : MonoBehaviour
    {
        BaseGame game;
        BaseGameView gameView;

        public void PreInitialize(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            LootBoxChanceScrollerExt.PreInitialize(game, gameView, this);
        }

        public void OnInitialize(BaseGame game, BaseGameView gameView, bool isDelayLoad)
        {
            this.game = game;
            this.gameView = gameView;
            LootBoxChanceScrollerExt.OnInitialize(game, gameView, this, isDelayLoad);
        }

        public void InitializeData(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            LootBoxChanceScrollerExt.InitializeData(game, gameView, this);
        }

        public void Refresh() => LootBoxChanceScrollerExt.Refresh(game, gameView, this);

        public void OnPostInitialize() => LootBoxChanceScrollerExt.OnPostInitialize(game, gameView, this);

        public EnhancedGridCell GetCellPrefab(int dataIndex) => LootBoxChanceScrollerExt.GetCellPrefab(game, gameView, this, dataIndex);

        public int GetCellCount(EnhancedGrid grid) => LootBoxChanceScrollerExt.GetCellCount(game, gameView, this, grid);

        public void UpdateCell(EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout) => LootBoxChanceScrollerExt.UpdateCell(game, gameView, this, grid, cell, dataIndex, repeatIndex, cellLayout, groupLayout);
    }
}
