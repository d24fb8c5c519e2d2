/*
 * Drives a grid of house decor cells and acts as the grid's delegate: the grid asks it for the
 * cell count, the prefab per data index and cell updates, and each answer comes from
 * StoreHouseDecorScrollerExt. Initialize runs a fixed order: store the house id and decor type,
 * reset the scroll, build the data, initialize the Ext and the grid, then the post-initialize
 * steps. Refresh and alert calls also go to the Ext, while active-cell lookups read straight from
 * the grid.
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
    /// StoreHouseDecorScroller; StoreHouseDecorScrollerExt holds its logic.
    /// </summary>
    public partial class StoreHouseDecorScroller : MonoBehaviour, IEnhancedGridDelegate
    {
        /// <summary>
        /// The two prefabs, decor-with-cost and header, that the Ext chooses between for each data
        /// index.
        /// </summary>
        public EnhancedGrid enhancedGrid;
        public EnhancedGridCell decorCellWithCostPrefab;
        public EnhancedGridCell headerPrefab;
        public Action<string> onDecorClick;
        public GameObject noDecorPanel;
        public CanvasGroup scrollerCanvasGroup;
        /// <summary>
        /// Lists the Ext fills and reads, kept on the scroller so every delegate callback sees the
        /// same data.
        /// </summary>
        public List<string> DecorIds { get; set; }
        public HouseDecorType DecorType { get; set; }
        public string HouseTemplateId { get; set; }
        public List<string> OwnedDecorIds { get; set; }
        BaseGame game;
        BaseGameView gameView;
        /// <summary>
        /// Passes the stored game and gameView, which are null until Initialize or OnInitialize has
        /// run.
        /// </summary>
        public void PreInitialize(string houseTemplateId) => StoreHouseDecorScrollerExt.PreInitialize(game, gameView, this, houseTemplateId);
        /// <summary>
        /// Fills the list: takes what it lists, builds the data and the grid, then runs the
        /// Ext's initialize steps. Without isKeepPosition it scrolls back to the top.
        /// </summary>
        public void Initialize(BaseGame game, BaseGameView gameView, string houseTemplateId, HouseDecorType decorType, bool isDelayLoad, bool isKeepPosition)
        {
            this.game = game;
            this.gameView = gameView;
            HouseTemplateId = houseTemplateId;
            DecorType = decorType;
            if (!isKeepPosition)
            {
                // A normalized position of x 0 and y 1 is the top-left, the start of the list;
                // with isKeepPosition the previous offset is left as it was.
                enhancedGrid.ScrollNormalizedPosition = new Vector2(0f, 1f);
            }
            // InitializeData runs before OnInitialize, so the Ext setup and the grid initialized
            // there work with the new list.
            InitializeData();
            OnInitialize(game, gameView, isDelayLoad, isKeepPosition);
            OnPostInitialize();
        }

        public void OnInitialize(BaseGame game, BaseGameView gameView, bool isDelayLoad, bool isKeepPosition)
        {
            this.game = game;
            this.gameView = gameView;
            StoreHouseDecorScrollerExt.OnInitialize(game, gameView, this, isDelayLoad, isKeepPosition);
            // Registers this object as the grid's delegate after the Ext's setup, so the grid sees
            // what that step prepared.
            enhancedGrid.InitializeGrid(this);
        }

        public void InitializeData() => StoreHouseDecorScrollerExt.InitializeData(game, gameView, this);
        public void Refresh() => StoreHouseDecorScrollerExt.Refresh(game, gameView, this);
        public void RefreshAlerts() => StoreHouseDecorScrollerExt.RefreshAlerts(game, gameView, this);
        public void RefreshAlert(string decorTemplateId) => StoreHouseDecorScrollerExt.RefreshAlert(game, gameView, this, decorTemplateId);
        public void OnPostInitialize() => StoreHouseDecorScrollerExt.OnPostInitialize(game, gameView, this);
        /// <summary>
        /// Returns the GameObject of the cell prefab the Ext picks; the grid argument is not passed
        /// on.
        /// </summary>
        public GameObject GetCellPrefab(EnhancedGrid grid, int dataIndex) => StoreHouseDecorScrollerExt.GetCellPrefab(game, gameView, this, dataIndex).gameObject;
        public int GetCellCount(EnhancedGrid grid) => StoreHouseDecorScrollerExt.GetCellCount(game, gameView, this, grid);
        /// <summary>
        /// Called by the grid for each cell it lays out; every argument goes to the Ext unchanged.
        /// </summary>
        public void UpdateCell(EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout) => StoreHouseDecorScrollerExt.UpdateCell(game, gameView, this, grid, cell, dataIndex, repeatIndex, cellLayout, groupLayout);

        public IEnhancedGridCell[] GetActiveCells() => enhancedGrid.GetActiveCells();

        /// <summary>
        /// The cell now showing the data index, or null when it is not on screen.
        /// </summary>
        public EnhancedGridCell GetActiveCellByDataIndex(int dataIndex)
        {
            // Scans only the cells the grid has active and takes the first with a matching
            // DataIndex; the as-cast also yields null if that cell is not an EnhancedGridCell.
            return enhancedGrid.GetActiveCells().FirstOrDefault(cell => cell.DataIndex == dataIndex) as EnhancedGridCell;
        }
    }
}
