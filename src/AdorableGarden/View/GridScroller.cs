using System.Collections.Generic;
using System.Linq;
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// A list drawn by an EnhancedGrid: the scroller builds its rows (CellDatas, or its own
    /// source) in InitializeData, and the grid then asks it for the count, prefab and content of
    /// each cell. The garden's store, loot box and battle pass scrollers derive from it.
    /// </summary>
    public abstract class GridScroller : MonoBehaviour, IEnhancedGridDelegate
    {
        public EnhancedGrid enhancedGrid;
        public List<object> CellDatas;

        /// <summary>
        /// Rebuilds the rows and lays the grid out again, then lets the scroller scroll
        /// (OnPostInitialize).
        /// </summary>
        protected void Build()
        {
            InitializeData();
            enhancedGrid.InitializeGrid(this);
            OnPostInitialize();
        }

        /// <summary>
        /// Lets go of the rows; the next Initialize builds them again.
        /// </summary>
        public virtual void Unload()
        {
            CellDatas = null;
        }

        protected abstract void InitializeData();

        protected abstract void OnPostInitialize();

        public IEnhancedGridCell[] GetActiveCells()
        {
            return enhancedGrid.GetActiveCells();
        }

        public IEnhancedGridCell GetActiveCellByDataIndex(int dataIndex)
        {
            return enhancedGrid.GetActiveCells().FirstOrDefault(cell => cell.DataIndex == dataIndex);
        }

        public abstract EnhancedGridCell GetCellPrefab(int dataIndex);

        public abstract int GetCellCount(EnhancedGrid grid);

        public abstract void UpdateCell(EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout);

        GameObject IEnhancedGridDelegate.GetCellPrefab(EnhancedGrid grid, int dataIndex)
        {
            return GetCellPrefab(dataIndex).gameObject;
        }
    }
}
