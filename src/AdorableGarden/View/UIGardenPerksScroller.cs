using System;
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The grid of manual perks (cell i shows entry i of game.GetManualPerkList()); a cell's buy
    /// tap reports its index through onPerkBuyRequested.
    /// </summary>
    public class UIGardenPerksScroller : MonoBehaviour, IEnhancedGridDelegate
    {
        public EnhancedGrid enhancedGrid;
        public EnhancedGridCell cellPrefab;
        public Action<int> onPerkBuyRequested;
        GardenGame game;
        GardenGameView gameView;

        /// <summary>
        /// Binds the grid to the perk list; with isKeepScrollPos the grid keeps its scroll position
        /// while the cells are rebuilt.
        /// </summary>
        public void Initialize(GardenGame game, GardenGameView gameView, bool isDelayLoad, bool isKeepScrollPos)
        {
            this.game = game;
            this.gameView = gameView;
            UIGardenPerksScrollerExt.OnInitialize(game, gameView, this, isDelayLoad);
            UIGardenPerksScrollerExt.InitializeData(game, gameView, this);
            Vector2 scrollPos = enhancedGrid.ScrollNormalizedPosition;
            enhancedGrid.InitializeGrid(this);
            if (isKeepScrollPos)
            {
                enhancedGrid.ScrollNormalizedPosition = scrollPos;
            }
        }

        public IEnhancedGridCell[] GetActiveCells() => enhancedGrid.GetActiveCells();

        /// <summary>
        /// The active cell showing dataIndex, or null when none does.
        /// </summary>
        public IEnhancedGridCell GetActiveCellByDataIndex(int dataIndex)
        {
            return Array.Find(enhancedGrid.GetActiveCells(), cell => cell.DataIndex == dataIndex);
        }

        public void Refresh() => UIGardenPerksScrollerExt.Refresh(game, gameView, this);
        public void RefreshAlerts() => UIGardenPerksScrollerExt.RefreshAlerts(game, gameView, this);
        public void ScrollTo(AutoUpgradeOption perk) => UIGardenPerksScrollerExt.ScrollTo(game, this, perk);
        public UIGardenPerkCell GetCell(AutoUpgradeOption perk) => UIGardenPerksScrollerExt.GetCell(game, this, perk);
        public int GetCellCount(EnhancedGrid grid) => UIGardenPerksScrollerExt.GetCellCount(game, gameView, this, grid);
        public GameObject GetCellPrefab(EnhancedGrid grid, int dataIndex) => UIGardenPerksScrollerExt.GetCellPrefab(game, gameView, this, dataIndex).gameObject;
        public void UpdateCell(EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout) => UIGardenPerksScrollerExt.UpdateCell(game, gameView, this, grid, cell, dataIndex, repeatIndex, cellLayout, groupLayout);
    }
}
