using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using Miraren.Util.Config;
using Miraren.Util;
using System.Collections.Generic;
using System;
using UnityEngine.Events;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// LootScroller; LootScrollerExt holds its logic.
    /// </summary>
    public class LootScroller : MonoBehaviour
    {
        GardenGame game;
        GardenGameView gameView;

        public void InitializeData(GardenGame game, GardenGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            LootScrollerExt.InitializeData(game, gameView, this);
        }

        public void OnPostInitialize() => LootScrollerExt.OnPostInitialize(game, gameView, this);

        public EnhancedGridCell GetCellPrefab(int dataIndex) => LootScrollerExt.GetCellPrefab(game, gameView, this, dataIndex);

        public int GetCellCount(echo17.EnhancedUI.EnhancedGrid.EnhancedGrid grid) => LootScrollerExt.GetCellCount(game, gameView, this, grid);

        public void UpdateCell(echo17.EnhancedUI.EnhancedGrid.EnhancedGrid grid, echo17.EnhancedUI.EnhancedGrid.IEnhancedGridCell cell, int dataIndex, int repeatIndex, echo17.EnhancedUI.EnhancedGrid.CellLayout cellLayout, echo17.EnhancedUI.EnhancedGrid.GroupLayout groupLayout) => LootScrollerExt.UpdateCell(game, gameView, this, grid, cell, dataIndex, repeatIndex, cellLayout, groupLayout);
    }
}
