/*
 * Supplies the grid of offered neighbors. The cell count is the length of the scroller's Neighbors
 * array, or 0 when it is null, and each cell is filled from the entry at its data index. The cell
 * prefab switches to the outfit variant under the outfit gear config. A cell click is forwarded as
 * that neighbor's id through the scroller's onNeighborClick.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using Miraren.Util.Config;
using echo17.EnhancedUI.EnhancedGrid;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    public static class NeighborScrollerExt
    {
        public static void InitializeData(GardenGame game, GardenGameView gameView, NeighborScroller scroller)
        {
        }

        public static void OnPostInitialize(GardenGame game, GardenGameView gameView, NeighborScroller scroller)
        {
        }

        public static EnhancedGridCell GetCellPrefab(GardenGame game, GardenGameView gameView, NeighborScroller scroller, int dataIndex)
        {
            if (ConfigUtilExt.IsGear_Outfit())
            {
                return scroller.outfitCellPrefab;
            }
            return scroller.cellPrefab;
        }

        public static int GetCellCount(GardenGame game, GardenGameView gameView, NeighborScroller scroller, EnhancedGrid grid)
        {
            return scroller.Neighbors != null ? scroller.Neighbors.Length : 0;
        }

        /// <summary>
        /// The click handler is cleared before the new one is added, because the same cell can be
        /// updated again for another index. Without the reset, one tap would fire for every
        /// neighbor the cell had shown.
        /// </summary>
        public static void UpdateCell(GardenGame game, GardenGameView gameView, NeighborScroller scroller, EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout)
        {
            var neighbor = scroller.Neighbors[dataIndex];
            
            (cell as NeighborCell).Initialize(game, gameView, neighbor);
            (cell as NeighborCell).onClick = null;
            (cell as NeighborCell).onClick += () => OnCellClick(game, gameView, scroller, neighbor);
        }

        private static void OnCellClick(GardenGame game, GardenGameView gameView, NeighborScroller scroller, Neighbor neighbor)
        {
            if (neighbor != null)
            {
                scroller.onNeighborClick?.Invoke(neighbor.neighborId);
            }
        }
    }
}
