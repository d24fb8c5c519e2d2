/*
 * List, driven by EnhancedGrid, of the chosen filters together with add-filter cells; clicks reach
 * the owner through onAddFilterClick and onRemoveFilterClick. Initialize stores the filter list
 * and builds the data. OnInitialize then lets the Ext set up before the grid is initialized with
 * this scroller as its delegate.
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

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIHouseDecorFilterSelectedScroller; UIHouseDecorFilterSelectedScrollerExt holds its logic.
    /// </summary>
    public partial class UIHouseDecorFilterSelectedScroller : MonoBehaviour, IEnhancedGridDelegate
    {
        public EnhancedGrid enhancedGrid;
        public EnhancedGridCell addFilterPrefab;
        public EnhancedGridCell addFilterSmallPrefab;
        public EnhancedGridCell selectedFilterPrefab;
        public Action<HouseDecorFilterNode> onRemoveFilterClick;
        public List<object> Filters { get; set; }
        public Action onAddFilterClick;
        HouseGame game;
        HouseGameView gameView;
        /// <summary>
        /// Fills the list: takes what it lists, builds the data and the grid, then runs the
        /// Ext's initialize steps. Without isKeepPosition it scrolls back to the top.
        /// </summary>
        public void Initialize(HouseGame game, HouseGameView gameView, List<object> filters, bool isDelayLoad, bool isKeepPosition)
        {
            this.game = game;
            this.gameView = gameView;
            // The list is stored by reference, so changes the caller makes later appear on the
            // next data build.
            Filters = filters;
            if (!isKeepPosition)
            {
                // The position is reset before the data is rebuilt, so the new content shows from
                // this position.
                enhancedGrid.ScrollNormalizedPosition = new Vector2(0f, 1f);
            }
            InitializeData();
            // isKeepPosition is passed as true here because the scroll position was already
            // handled above.
            OnInitialize(game, gameView, isDelayLoad, true);
        }

        public void OnInitialize(HouseGame game, HouseGameView gameView, bool isDelayLoad, bool isKeepPosition = true)
        {
            this.game = game;
            this.gameView = gameView;
            UIHouseDecorFilterSelectedScrollerExt.OnInitialize(game, gameView, this, isDelayLoad, isKeepPosition);
            // InitializeGrid runs after the Ext's setup, whereas the dropdown scroller initializes
            // its grid before its Ext steps.
            enhancedGrid.InitializeGrid(this);
        }

        public void InitializeData() => UIHouseDecorFilterSelectedScrollerExt.InitializeData(game, gameView, this);
        /// <summary>
        /// The Ext returns a cell component, and the grid needs its GameObject.
        /// </summary>
        public GameObject GetCellPrefab(EnhancedGrid grid, int dataIndex) => UIHouseDecorFilterSelectedScrollerExt.GetCellPrefab(game, gameView, this, dataIndex).gameObject;
        public int GetCellCount(EnhancedGrid grid) => UIHouseDecorFilterSelectedScrollerExt.GetCellCount(game, gameView, this, grid);
        public void UpdateCell(EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout) => UIHouseDecorFilterSelectedScrollerExt.UpdateCell(game, gameView, this, grid, cell, dataIndex, repeatIndex, cellLayout, groupLayout);
    }
}
