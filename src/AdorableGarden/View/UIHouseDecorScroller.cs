/*
 * Lists house decor in a virtualized EnhancedGrid and acts as that grid's delegate. Initialize
 * stores the game, view, category and decor type, optionally resets the scroll, then runs
 * InitializeData, OnInitialize (which builds the grid) and OnPostInitialize in that order. Every
 * other member forwards to UIHouseDecorScrollerExt with the game and view held in the fields, so
 * those calls work on whatever the last Initialize or OnInitialize stored. The grid calls
 * GetCellCount, GetCellPrefab and UpdateCell back into the same Ext, which gets this component and
 * the lists it holds.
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
    /// UIHouseDecorScroller; UIHouseDecorScrollerExt holds its logic.
    /// </summary>
    public partial class UIHouseDecorScroller : MonoBehaviour, IEnhancedGridDelegate
    {
        /// <summary>
        /// The grid receives the game object of whichever cell the Ext picks for each data index.
        /// </summary>
        public EnhancedGridCell decorCellPrefab;
        public EnhancedGridCell decorCellWithCostPrefab;
        public EnhancedGridCell getMorePrefab;
        public EnhancedGridCell headerPrefab;
        public Action<string> onDecorClick;
        /// <summary>
        /// Getter-only and created with the component, so this list object is never replaced; only
        /// its contents can change.
        /// </summary>
        public List<string> DecorShopHeaderTerms { get; } = new List<string>();
        public EnhancedGrid enhancedGrid;
        public GameObject noDecorPanel;
        public CanvasGroup scrollerCanvasGroup;
        /// <summary>
        /// None of these settable lists is created here, so each stays null until something assigns
        /// it.
        /// </summary>
        public List<string> BonusDecorIds { get; set; }
        public List<string> DecorIds { get; set; }
        public List<string> DecorShopRowIds { get; set; }
        public HouseDecorType DecorType { get; set; }
        public HouseCategory HouseCategory { get; set; }
        public List<string> SeenDecorIds { get; set; }
        /// <summary>
        /// Null until Initialize or OnInitialize stores them; PreInitialize and the one-line
        /// forwards pass whatever is here at the time.
        /// </summary>
        HouseGame game;
        HouseGameView gameView;
        public void PreInitialize(HouseCategory houseCategory) => UIHouseDecorScrollerExt.PreInitialize(game, gameView, this, houseCategory);
        /// <summary>
        /// Fills the list: takes what it lists, builds the data and the grid, then runs the
        /// Ext's initialize steps. Without isKeepPosition it scrolls back to the top.
        /// </summary>
        public void Initialize(HouseGame game, HouseGameView gameView, HouseCategory houseCategory, HouseDecorType decorType, bool isDelayLoad, bool isKeepPosition)
        {
            this.game = game;
            this.gameView = gameView;
            HouseCategory = houseCategory;
            DecorType = decorType;
            // With isKeepPosition true the grid keeps its current scroll; otherwise the position
            // is reset to (0, 1) before the grid is initialized in OnInitialize.
            if (!isKeepPosition)
            {
                enhancedGrid.ScrollNormalizedPosition = new Vector2(0f, 1f);
            }
            // InitializeData runs before OnInitialize here, so the grid is initialized only after
            // the Ext has built the data; UIHouseOursDecorScroller uses the opposite order.
            InitializeData();
            OnInitialize(game, gameView, isDelayLoad);
            OnPostInitialize();
        }

        public void OnInitialize(HouseGame game, HouseGameView gameView, bool isDelayLoad)
        {
            // Stored again because OnInitialize is public and can be called without going through
            // Initialize.
            this.game = game;
            this.gameView = gameView;
            UIHouseDecorScrollerExt.OnInitialize(game, gameView, this, isDelayLoad);
            // The grid is initialized after the Ext's step, with this component as its
            // IEnhancedGridDelegate.
            enhancedGrid.InitializeGrid(this);
            // Set last, so it stays false if the Ext call or InitializeGrid throws.
            IsInitialized = true;
        }

        public void InitializeData() => UIHouseDecorScrollerExt.InitializeData(game, gameView, this);
        public void OnPostInitialize() => UIHouseDecorScrollerExt.OnPostInitialize(game, gameView, this);
        public void Refresh() => UIHouseDecorScrollerExt.Refresh(game, gameView, this);
        public void RefreshAlerts() => UIHouseDecorScrollerExt.RefreshAlerts(game, gameView, this);
        public void RefreshAlert(string decorTemplateId) => UIHouseDecorScrollerExt.RefreshAlert(game, gameView, this, decorTemplateId);
        public void OnDisplay() => UIHouseDecorScrollerExt.OnDisplay(game, gameView, this);
        public void OnHide() => UIHouseDecorScrollerExt.OnHide(game, gameView, this);
        public void OnGridScrolled(Vector2 scrollPosition, Vector2 normalizedScrollPosition) => UIHouseDecorScrollerExt.OnGridScrolled(game, gameView, this, scrollPosition, normalizedScrollPosition);
        public UIHouseDecorCell ScrollToAndGetDecorCell(string decorTemplateId) => UIHouseDecorScrollerExt.ScrollToAndGetDecorCell(this, decorTemplateId);
        /// <summary>
        /// The grid argument is unused; the prefab depends only on the data index.
        /// </summary>
        public GameObject GetCellPrefab(EnhancedGrid grid, int dataIndex) => UIHouseDecorScrollerExt.GetCellPrefab(game, gameView, this, dataIndex).gameObject;
        public int GetCellCount(EnhancedGrid grid) => UIHouseDecorScrollerExt.GetCellCount(game, gameView, this, grid);
        /// <summary>
        /// UpdateCell and UpdateChildCell end in the same Ext call, so cell updates behave alike
        /// whichever entry point is used.
        /// </summary>
        public void UpdateCell(EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout) => UpdateChildCell(grid, cell, dataIndex, repeatIndex, cellLayout, groupLayout);
        public void UpdateChildCell(EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout) => UIHouseDecorScrollerExt.UpdateChildCell(game, gameView, this, grid, cell, dataIndex, repeatIndex, cellLayout, groupLayout);

        public IEnhancedGridCell[] GetActiveCells() => enhancedGrid.GetActiveCells();

        /// <summary>
        /// The cell now showing the data index, or null when it is not on screen.
        /// </summary>
        public EnhancedGridCell GetActiveCellByDataIndex(int dataIndex)
        {
            // Scans only the active cells, so an index scrolled out of view gives null; the as
            // cast also gives null when the match is not an EnhancedGridCell. If two active cells
            // shared an index, the first found wins.
            return enhancedGrid.GetActiveCells().FirstOrDefault(cell => cell.DataIndex == dataIndex) as EnhancedGridCell;
        }
    }
}
