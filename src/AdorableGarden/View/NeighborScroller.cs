/*
 * Lists neighbour couples on an EnhancedGrid. It implements the grid delegate itself rather than
 * deriving from GridScroller. Initialize prepares the data at once, then loads the grid either
 * immediately or after one frame. The delegate calls forward to NeighborScrollerExt with the
 * stored garden context.
 */
using System;
using System.Collections;
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The neighbour couples on offer; a click reports the neighbour's id.
    /// </summary>
    public class NeighborScroller : MonoBehaviour, IEnhancedGridDelegate
    {
        public EnhancedGrid enhancedGrid;
        public EnhancedGridCell cellPrefab;
        public EnhancedGridCell outfitCellPrefab;
        /// <summary>
        /// Holds the array it was given, not a copy.
        /// </summary>
        public Neighbor[] Neighbors;
        /// <summary>
        /// Becomes true only after the grid has been initialized. On the delayed path it is still
        /// false in the frame where Initialize returns.
        /// </summary>
        public bool IsInitialized;
        /// <summary>
        /// Set by the owner.
        /// </summary>
        public Action<long> onNeighborClick;
        GardenGame game;
        GardenGameView gameView;

        /// <summary>
        /// Lists neighbors; isDelayLoad builds the cells a frame later, once the view has opened.
        /// </summary>
        public void Initialize(GardenGame game, GardenGameView gameView, Neighbor[] neighbors, bool isDelayLoad)
        {
            this.game = game;
            this.gameView = gameView;
            Neighbors = neighbors;
            // The data is prepared before either loading path, so it is ready whenever the grid
            // asks for cell counts.
            InitializeData();
            if (isDelayLoad)
            {
                StartCoroutine(DelayLoad());
            }
            else
            {
                LoadGrid();
            }
        }

        IEnumerator DelayLoad()
        {
            // Yielding null waits one frame before the grid is built.
            yield return null;
            LoadGrid();
        }

        void LoadGrid()
        {
            // Registers this object as the grid's delegate. The flag is set before
            // OnPostInitialize so that code sees the grid as ready.
            enhancedGrid.InitializeGrid(this);
            IsInitialized = true;
            OnPostInitialize();
        }

        public void InitializeData() => NeighborScrollerExt.InitializeData(game, gameView, this);
        public void OnPostInitialize() => NeighborScrollerExt.OnPostInitialize(game, gameView, this);
        /// <summary>
        /// The extension returns a cell component, and its GameObject is what the delegate hands to
        /// the grid.
        /// </summary>
        public GameObject GetCellPrefab(EnhancedGrid grid, int dataIndex) => NeighborScrollerExt.GetCellPrefab(game, gameView, this, dataIndex).gameObject;
        public int GetCellCount(EnhancedGrid grid) => NeighborScrollerExt.GetCellCount(game, gameView, this, grid);
        public void UpdateCell(EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout) => NeighborScrollerExt.UpdateCell(game, gameView, this, grid, cell, dataIndex, repeatIndex, cellLayout, groupLayout);
    }
}
