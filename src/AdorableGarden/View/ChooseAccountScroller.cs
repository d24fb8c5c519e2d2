/*
 * Acts as the delegate of an EnhancedGrid. Initialize loads the player list and current pid,
 * builds the grid on first use or when asked, then runs a post-initialisation step. The grid calls
 * back through GetCellCount, GetCellPrefab and UpdateCell, and each forwards to
 * ChooseAccountScrollerExt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The list of saved accounts, newest first; selecting one reports its pid.
    /// </summary>
    public class ChooseAccountScroller : MonoBehaviour, IEnhancedGridDelegate
    {
        public EnhancedGrid enhancedGrid;
        public EnhancedGridCell cellPrefab;
        /// <summary>
        /// Starts as an empty list, not null, so it can be read before the first Initialize.
        /// </summary>
        public List<dbPlayer> Players = new List<dbPlayer>();
        public string CurPid;
        public bool IsInitialized;
        public Action<string> onSelected;

        /// <summary>
        /// Lists players with curPid marked; isRecalculate rebuilds the cells now, then the list
        /// scrolls to the current account.
        /// </summary>
        public void Initialize(List<dbPlayer> players, string curPid, bool isDelayLoad, bool isRecalculate)
        {
            InitializeData(players, curPid);
            OnInitialize(isDelayLoad);
            // Through IsInitialized, the first call always builds the grid. Later calls with
            // isRecalculate false update the data without reinitialising the grid.
            if (isRecalculate || !IsInitialized)
            {
                enhancedGrid.InitializeGrid(this);
            }
            // Set after InitializeGrid and before OnPostInitialize, so the post step already sees
            // the scroller as initialised.
            IsInitialized = true;
            OnPostInitialize();
        }

        public IEnhancedGridCell GetActiveCellByDataIndex(int dataIndex)
        {
            // Returns null when none of the grid's active cells has that DataIndex.
            return enhancedGrid.GetActiveCells().FirstOrDefault(cell => cell.DataIndex == dataIndex);
        }

        public void OnInitialize(bool isDelayLoad) => ChooseAccountScrollerExt.OnInitialize(this, isDelayLoad);
        public void OnPostInitialize() => ChooseAccountScrollerExt.OnPostInitialize(this);
        public void InitializeData(List<dbPlayer> players, string curPid) => ChooseAccountScrollerExt.InitializeData(this, players, curPid);
        public int GetCellCount(EnhancedGrid grid) => ChooseAccountScrollerExt.GetCellCount(this, grid);
        /// <summary>
        /// The Ext call returns the prefab component, and the grid receives its GameObject.
        /// </summary>
        public GameObject GetCellPrefab(EnhancedGrid grid, int dataIndex) => ChooseAccountScrollerExt.GetCellPrefab(this, dataIndex).gameObject;
        public void UpdateCell(EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout) => ChooseAccountScrollerExt.UpdateCell(this, grid, cell, dataIndex, repeatIndex, cellLayout, groupLayout);
    }
}
