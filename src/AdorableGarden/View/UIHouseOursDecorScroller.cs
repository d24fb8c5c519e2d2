/*
 * Lists owned decor and pets in an EnhancedGrid whose entries, CellDatas, are typed as plain
 * objects, so they need not share a type. Initialize first runs OnInitialize, where the Ext sets
 * up the filter view, then InitializeData, then builds the grid with this component as its
 * delegate, then OnPostInitialize. The remaining members forward to UIHouseOursDecorScrollerExt
 * with the stored game and view, and the grid calls back through GetCellCount, GetCellPrefab and
 * UpdateCell. Unload releases the filter view the anchor created.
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
    /// UIHouseOursDecorScroller; UIHouseOursDecorScrollerExt holds its logic.
    /// </summary>
    public partial class UIHouseOursDecorScroller : MonoBehaviour, IEnhancedGridDelegate
    {
        /// <summary>
        /// Anchor of the decor filter view.
        /// </summary>
        public Miraren.UI.MetaUI.UIAnchor anchorFilterView;

        /// <summary>
        /// Takes down the filter view the anchor made.
        /// </summary>
        public void Unload()
        {
            // The null-conditional skips the call when no anchor is assigned; FilterView is
            // cleared either way, so nothing here still points at the unloaded view.
            anchorFilterView?.Unload();
            FilterView = null;
        }

        /// <summary>
        /// The Ext picks one of these four prefabs per data index, and its game object goes to the
        /// grid.
        /// </summary>
        public EnhancedGridCell decorCellPrefab;
        public EnhancedGridCell emptyPrefab;
        public EnhancedGridCell getMorePrefab;
        public EnhancedGridCell petCellPrefab;
        /// <summary>
        /// Decor cells and pet cells report through separate callbacks, each given a string.
        /// </summary>
        public Action<string> onDecorClick;
        public Action<string> onPetClick;
        public EnhancedGrid enhancedGrid;
        /// <summary>
        /// Entries are typed object, so nothing here limits what kind of data each cell receives.
        /// </summary>
        public List<object> CellDatas { get; set; }
        public UIHouseDecorFilterView FilterView { get; set; }
        public HouseType HouseType { get; set; }
        public List<string> SeenDecorIds { get; set; }
        /// <summary>
        /// Null until Initialize or OnInitialize stores them; PreInitialize passes whatever is
        /// here.
        /// </summary>
        HouseGame game;
        HouseGameView gameView;
        public void PreInitialize(HouseCategory houseCategory) => UIHouseOursDecorScrollerExt.PreInitialize(game, gameView, this, houseCategory);
        /// <summary>
        /// Fills the list: takes what it lists, runs the Ext's initialize steps (the filter view),
        /// then builds the data and the grid. Without isKeepPosition it scrolls back to the top.
        /// </summary>
        public void Initialize(HouseGame game, HouseGameView gameView, HouseType houseType, bool isDelayLoad, bool isKeepPosition)
        {
            this.game = game;
            this.gameView = gameView;
            HouseType = houseType;
            // With isKeepPosition true the grid keeps its scroll; otherwise it goes back to (0, 1)
            // before the grid is rebuilt.
            if (!isKeepPosition)
            {
                enhancedGrid.ScrollNormalizedPosition = new Vector2(0f, 1f);
            }
            // Unlike UIHouseDecorScroller, the Ext's OnInitialize step comes before
            // InitializeData, and the grid is built here in Initialize rather than in
            // OnInitialize, so calling OnInitialize alone never rebuilds the grid.
            OnInitialize(game, gameView, isDelayLoad);
            InitializeData();
            // Built only after InitializeData has run.
            enhancedGrid.InitializeGrid(this);
            OnPostInitialize();
        }

        /// <summary>
        /// Makes the filter view, which the data is listed through.
        /// </summary>
        public void OnInitialize(HouseGame game, HouseGameView gameView, bool isDelayLoad)
        {
            this.game = game;
            this.gameView = gameView;
            UIHouseOursDecorScrollerExt.OnInitialize(game, gameView, this, isDelayLoad);
        }

        public void InitializeData() => UIHouseOursDecorScrollerExt.InitializeData(game, gameView, this);
        public void OnPostInitialize() => UIHouseOursDecorScrollerExt.OnPostInitialize(game, gameView, this);
        public void Refresh() => UIHouseOursDecorScrollerExt.Refresh(game, gameView, this);
        public void RefreshAlerts() => UIHouseOursDecorScrollerExt.RefreshAlerts(game, gameView, this);
        public void RefreshAlert(string decorTemplateId) => UIHouseOursDecorScrollerExt.RefreshAlert(game, gameView, this, decorTemplateId);
        public void OnHide() => UIHouseOursDecorScrollerExt.OnHide(game, gameView, this);
        public void OnModelEventOwnedPetUpdated(ModelEventOwnedPetUpdatedData eventData) => UIHouseOursDecorScrollerExt.OnModelEventOwnedPetUpdated(game, gameView, this, eventData);
        public void OnDisplayChanged(bool isDisplay) => UIHouseOursDecorScrollerExt.OnDisplayChanged(this, isDisplay);
        /// <summary>
        /// Only the data index decides the prefab; the grid argument is unused.
        /// </summary>
        public GameObject GetCellPrefab(EnhancedGrid grid, int dataIndex) => UIHouseOursDecorScrollerExt.GetCellPrefab(game, gameView, this, dataIndex).gameObject;
        public int GetCellCount(EnhancedGrid grid) => UIHouseOursDecorScrollerExt.GetCellCount(game, gameView, this, grid);
        /// <summary>
        /// Both grid update entry points reach the same Ext call.
        /// </summary>
        public void UpdateCell(EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout) => UpdateChildCell(grid, cell, dataIndex, repeatIndex, cellLayout, groupLayout);
        public void UpdateChildCell(EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout) => UIHouseOursDecorScrollerExt.UpdateChildCell(game, gameView, this, grid, cell, dataIndex, repeatIndex, cellLayout, groupLayout);
        public UIHouseDecorCell ScrollToAndGetDecorCell(string decorTemplateId) => UIHouseOursDecorScrollerExt.ScrollToAndGetDecorCell(this, decorTemplateId);

        public IEnhancedGridCell[] GetActiveCells() => enhancedGrid.GetActiveCells();

        /// <summary>
        /// The cell now showing the data index, or null when it is not on screen.
        /// </summary>
        public EnhancedGridCell GetActiveCellByDataIndex(int dataIndex)
        {
            // Null when the index is scrolled out of view or the matched cell is not an
            // EnhancedGridCell.
            return enhancedGrid.GetActiveCells().FirstOrDefault(cell => cell.DataIndex == dataIndex) as EnhancedGridCell;
        }

        /// <summary>
        /// Uses the game passed in, not the stored field, so it can run before Initialize; the list
        /// goes to HouseDecorSort.SortDecorIds with false as the third argument.
        /// </summary>
        public void SortDecorIds(HouseGame game, List<string> decorIds) => HouseDecorSort.SortDecorIds(game, decorIds, false);
    }
}
