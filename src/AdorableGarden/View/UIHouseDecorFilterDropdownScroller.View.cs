/*
 * Scrolling list of the filter nodes under one parent, with EnhancedGrid calling this class as its
 * delegate. Initialize sets FilterParent, builds the data, registers with the grid, stores the
 * game and view, then runs the post-initialize step. The grid then asks GetCellCount,
 * GetCellPrefab and UpdateCell, which the Ext answers. SelectedIndex starts at -1, which is not a
 * valid row index.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using echo17.EnhancedUI.EnhancedGrid;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIHouseDecorFilterDropdownScroller; UIHouseDecorFilterDropdownScrollerExt holds its logic.
    /// </summary>
    public partial class UIHouseDecorFilterDropdownScroller : MonoBehaviour, IEnhancedGridDelegate
    {
        public EnhancedGrid enhancedGrid;
        public EnhancedGridCell cellPrefab;
        /// <summary>
        /// Takes the old and the new selected index.
        /// </summary>
        public Action<int, int> onFilterSelectionChanged;
        public HouseDecorFilterNode FilterParent { get; set; }
        public int SelectedIndex { get; set; } = -1;
        HouseGame game;
        HouseGameView gameView;
        public void OnInitialize(HouseGame game, HouseGameView gameView, bool isDelayLoad, bool isKeepPosition = true)
        {
            this.game = game;
            this.gameView = gameView;
            UIHouseDecorFilterDropdownScrollerExt.OnInitialize(game, gameView, this, isDelayLoad, isKeepPosition);
        }

        /// <summary>
        /// Lists the children of filterParent: resets the selection, fills the grid, then runs the
        /// Ext's initialize steps.
        /// </summary>
        public void Initialize(HouseGame game, HouseGameView gameView, object filterParent, bool isDelayLoad, bool isKeepPosition)
        {
            // FilterParent becomes null when the argument is not a HouseDecorFilterNode.
            FilterParent = filterParent as HouseDecorFilterNode;
            // InitializeData runs before this call stores game and gameView, so it sees the values
            // from an earlier initialize, or null on the first call.
            InitializeData();
            // The grid is initialized after the data is built, so the delegate methods it calls
            // read the new data.
            enhancedGrid.InitializeGrid(this);
            OnInitialize(game, gameView, isDelayLoad, isKeepPosition);
            OnPostInitialize();
        }

        /// <summary>
        /// The cell now showing the data index, or null when it is not on screen.
        /// </summary>
        public EnhancedGridCell GetActiveCellByDataIndex(int dataIndex)
        {
            // Only the cells the grid has active are searched, so an index scrolled out of view
            // returns null.
            return enhancedGrid.GetActiveCells().FirstOrDefault(cell => cell.DataIndex == dataIndex) as EnhancedGridCell;
        }

        public void InitializeData() => UIHouseDecorFilterDropdownScrollerExt.InitializeData(game, gameView, this);
        public void RefreshAlert(string decorTemplateId) => UIHouseDecorFilterDropdownScrollerExt.RefreshAlert(game, gameView, this, decorTemplateId);
        public void OnPostInitialize() => UIHouseDecorFilterDropdownScrollerExt.OnPostInitialize(game, gameView, this);
        /// <summary>
        /// The Ext returns a cell component, and the grid needs its GameObject.
        /// </summary>
        public GameObject GetCellPrefab(EnhancedGrid grid, int dataIndex) => UIHouseDecorFilterDropdownScrollerExt.GetCellPrefab(game, gameView, this, dataIndex).gameObject;
        public int GetCellCount(EnhancedGrid grid) => UIHouseDecorFilterDropdownScrollerExt.GetCellCount(game, gameView, this, grid);
        public void UpdateCell(EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout) => UIHouseDecorFilterDropdownScrollerExt.UpdateCell(game, gameView, this, grid, cell, dataIndex, repeatIndex, cellLayout, groupLayout);
    }
}
