/*
 * Lists the houses in an EnhancedGrid made from one cell prefab, with this component as the grid's
 * delegate. Initialize stores the game and view, optionally resets the scroll, then runs
 * PreInitialize, InitializeData, InitializeGrid and OnPostInitialize in that order; every step but
 * the grid call goes to UIHouseOursHouseSelectScrollerExt with the stored game and view. Selection
 * changes arrive through OnHouseSelectedChanged as a house index.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.UI;
using System;
using System.Collections;
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.AdorableGarden.Loot;
using System.Collections.Generic;
using System.Linq;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIHouseOursHouseSelectScroller; UIHouseOursHouseSelectScrollerExt holds its logic.
    /// </summary>
    public partial class UIHouseOursHouseSelectScroller : MonoBehaviour, IEnhancedGridDelegate
    {
        public EnhancedGrid enhancedGrid;
        public EnhancedGridCell cellPrefab;
        /// <summary>
        /// Takes an int, the same kind of index OnHouseSelectedChanged receives.
        /// </summary>
        public Action<int> onHouseSelected;
        HouseGame game;
        HouseGameView gameView;

        /// <summary>
        /// Lists the houses to pick from; without isKeepPosition it scrolls back to the top.
        /// </summary>
        public void Initialize(HouseGame game, HouseGameView gameView, bool isDelayLoad, bool isKeepPosition)
        {
            this.game = game;
            this.gameView = gameView;
            // Left alone when isKeepPosition is true; otherwise reset to (0, 1) before the grid is
            // rebuilt.
            if (!isKeepPosition)
            {
                enhancedGrid.ScrollNormalizedPosition = new Vector2(0f, 1f);
            }
            // Runs after game and view are stored, since PreInitialize passes those fields to the
            // Ext.
            PreInitialize();
            InitializeData();
            enhancedGrid.InitializeGrid(this);
            OnPostInitialize();
        }

        public void PreInitialize() => UIHouseOursHouseSelectScrollerExt.PreInitialize(game, gameView, this);
        public void InitializeData() => UIHouseOursHouseSelectScrollerExt.InitializeData(game, gameView, this);
        public void Refresh() => UIHouseOursHouseSelectScrollerExt.Refresh(game, gameView, this);
        public void OnPostInitialize() => UIHouseOursHouseSelectScrollerExt.OnPostInitialize(game, gameView, this);
        public void OnHouseSelectedChanged(int selectedHouseIndex) => UIHouseOursHouseSelectScrollerExt.OnHouseSelectedChanged(game, gameView, this, selectedHouseIndex);
        public GameObject GetCellPrefab(EnhancedGrid grid, int dataIndex) => UIHouseOursHouseSelectScrollerExt.GetCellPrefab(game, gameView, this, dataIndex).gameObject;
        public int GetCellCount(EnhancedGrid grid) => UIHouseOursHouseSelectScrollerExt.GetCellCount(game, gameView, this, grid);
        /// <summary>
        /// Unlike the decor scrollers, UpdateCell goes straight to the Ext with no UpdateChildCell
        /// step.
        /// </summary>
        public void UpdateCell(EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout) => UIHouseOursHouseSelectScrollerExt.UpdateCell(game, gameView, this, grid, cell, dataIndex, repeatIndex, cellLayout, groupLayout);

        public IEnhancedGridCell[] GetActiveCells() => enhancedGrid.GetActiveCells();

        /// <summary>
        /// The cell now showing the data index, or null when it is not on screen.
        /// </summary>
        public EnhancedGridCell GetActiveCellByDataIndex(int dataIndex)
        {
            // Null when the index is not among the active cells or the match is not an
            // EnhancedGridCell.
            return enhancedGrid.GetActiveCells().FirstOrDefault(cell => cell.DataIndex == dataIndex) as EnhancedGridCell;
        }
    }
}
