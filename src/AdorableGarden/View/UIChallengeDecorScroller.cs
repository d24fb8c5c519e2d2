/*
 * Drives the scrolling decor grid of a house challenge as the EnhancedGrid delegate. Initialize
 * stores the game, view, challenge and house type, then either only refreshes the cells or does a
 * full rebuild: filter view, cell data, grid, then post-setup. The grid calls back for cell count,
 * prefab and cell update, and each call goes to UIChallengeDecorScrollerExt together with the
 * stored game and view. CellDatas holds one entry per data index and is shared by these callbacks.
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
    /// UIChallengeDecorScroller; UIChallengeDecorScrollerExt holds its logic.
    /// </summary>
    public partial class UIChallengeDecorScroller : MonoBehaviour, IEnhancedGridDelegate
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
            anchorFilterView?.Unload();
            // Drops the reference along with the unloaded view, so later code does not reach a
            // torn-down filter view.
            FilterView = null;
        }

        public EnhancedGridCell decorCellPrefab;
        public EnhancedGridCell decorCellWithCostPrefab;
        public EnhancedGridCell emptyPrefab;
        public EnhancedGridCell gachaPrefab;
        public EnhancedGridCell headerPrefab;
        public EnhancedGridCell petCellPrefab;
        public Action<string> onBuyDecorClick;
        public Action<string> onDecorClick;
        public Action<string> onPetClick;
        public EnhancedGrid enhancedGrid;
        /// <summary>
        /// Entries are typed object because one list mixes the kinds of row the prefabs above draw
        /// (headers, decor, pets, gacha, empty cells); the data index the grid passes is an index
        /// into this list.
        /// </summary>
        public List<object> CellDatas { get; set; }
        public HouseChallengeDef ChallengeDef { get; set; }
        public UIHouseDecorFilterView FilterView { get; set; }
        public HouseType HouseType { get; set; }
        HouseGame game;
        HouseGameView gameView;
        /// <summary>
        /// Passes the game and view fields as they stand; until Initialize or OnInitialize has run
        /// they are still unset.
        /// </summary>
        public void PreInitialize(HouseCategory houseCategory) => UIChallengeDecorScrollerExt.PreInitialize(game, gameView, this, houseCategory);
        /// <summary>
        /// Lists the challenge house's decor: refills the data and the grid, or with isRefreshOnly
        /// only refreshes the cells; isRefreshScrollPosition scrolls back to the top. isDelayLoad
        /// (the design view's first fill) goes to the Ext's initialize, as our houses' list has it.
        /// </summary>
        public void Initialize(HouseGame game, HouseGameView gameView, HouseChallengeDef challengeDef, HouseType houseType, bool isDelayLoad = false, bool isRefreshOnly = false, bool isRefreshScrollPosition = true)
        {
            this.game = game;
            this.gameView = gameView;
            ChallengeDef = challengeDef;
            HouseType = houseType;
            if (isRefreshScrollPosition)
            {
                // In normalized scroll space y = 1 is the top edge, so (0, 1) shows the first row
                // again.
                enhancedGrid.ScrollNormalizedPosition = new Vector2(0f, 1f);
            }
            if (isRefreshOnly)
            {
                // Refresh-only keeps the current CellDatas and grid, so the filter view and data
                // are not built again.
                Refresh();
                return;
            }
            // The order matters: the filter view has to exist before the data is listed through
            // it, and InitializeGrid asks this delegate for counts and prefabs, so CellDatas must
            // be filled before the grid is built.
            OnInitialize(game, gameView, isDelayLoad);
            InitializeData();
            enhancedGrid.InitializeGrid(this);
            OnPostInitialize();
        }

        /// <summary>
        /// Makes the filter view, which the data is listed through.
        /// </summary>
        public void OnInitialize(HouseGame game, HouseGameView gameView, bool isDelayLoad)
        {
            // OnInitialize is public and can be called on its own, so it stores the game and view
            // again before the Ext uses them.
            this.game = game;
            this.gameView = gameView;
            UIChallengeDecorScrollerExt.OnInitialize(game, gameView, this, isDelayLoad);
        }

        public void InitializeData() => UIChallengeDecorScrollerExt.InitializeData(game, gameView, this);
        public void OnPostInitialize() => UIChallengeDecorScrollerExt.OnPostInitialize(game, gameView, this);
        public void Refresh() => UIChallengeDecorScrollerExt.Refresh(game, gameView, this);
        public void RefreshAlerts() => UIChallengeDecorScrollerExt.RefreshAlerts(game, gameView, this);
        public void RefreshAlert(string decorTemplateId) => UIChallengeDecorScrollerExt.RefreshAlert(game, gameView, this, decorTemplateId);
        public UIHouseDecorCell ScrollToAndGetDecorCell(string decorTemplateId) => UIChallengeDecorScrollerExt.ScrollToAndGetDecorCell(this, decorTemplateId);
        public void OnDisplayChanged(bool isDisplay) => UIChallengeDecorScrollerExt.OnDisplayChanged(this, isDisplay);
        public void OnModelEventOwnedPetUpdated(ModelEventOwnedPetUpdatedData eventData) => UIChallengeDecorScrollerExt.OnModelEventOwnedPetUpdated(game, gameView, this, eventData);
        /// <summary>
        /// The Ext returns a grid cell and the grid wants its GameObject; this adapts one to the
        /// other.
        /// </summary>
        public GameObject GetCellPrefab(EnhancedGrid grid, int dataIndex) => UIChallengeDecorScrollerExt.GetCellPrefab(game, gameView, this, dataIndex).gameObject;
        public int GetCellCount(EnhancedGrid grid) => UIChallengeDecorScrollerExt.GetCellCount(game, gameView, this, grid);
        /// <summary>
        /// The grid's update goes through UpdateChildCell, so grid updates and direct callers take
        /// the same path.
        /// </summary>
        public void UpdateCell(EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout) => UpdateChildCell(grid, cell, dataIndex, repeatIndex, cellLayout, groupLayout);
        public void UpdateChildCell(EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout) => UIChallengeDecorScrollerExt.UpdateChildCell(game, gameView, this, grid, cell, dataIndex, repeatIndex, cellLayout, groupLayout);

        public IEnhancedGridCell[] GetActiveCells() => enhancedGrid.GetActiveCells();

        /// <summary>
        /// The cell now showing the data index, or null when it is not on screen.
        /// </summary>
        public EnhancedGridCell GetActiveCellByDataIndex(int dataIndex)
        {
            // Only visible cells are active. FirstOrDefault gives null when none has this index,
            // and the as cast also gives null for a cell that is not an EnhancedGridCell.
            return enhancedGrid.GetActiveCells().FirstOrDefault(cell => cell.DataIndex == dataIndex) as EnhancedGridCell;
        }

        /// <summary>
        /// Uses the game it is given, not the stored field, so it also works before Initialize.
        /// </summary>
        public void SortDecorIds(HouseGame game, List<string> decorIds, bool isByCost) => HouseDecorSort.SortDecorIds(game, decorIds, isByCost);
    }
}
