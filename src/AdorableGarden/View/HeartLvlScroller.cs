/*
 * Feeds the enhanced grid of heart levels. Initialize records the current level and the scroll
 * request and prepares data through HeartLvlScrollerExt. It builds the grid on the first call or
 * when asked, then runs post-setup. Grid callbacks for count, prefab and cell update go to the
 * same Ext class, which sets values such as MaxDisplayLevel.
 */
using System.Linq;
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The grid of heart levels, one cell a level up to the display cap.
    /// </summary>
    public class HeartLvlScroller : MonoBehaviour, IEnhancedGridDelegate
    {
        public EnhancedGrid enhancedGrid;
        public CanvasGroup canvasGroup;
        public EnhancedGridCell minorCellPrefab;
        public int HeartLvl;
        public bool IsScrollToCurrent;
        public int MaxDisplayLevel;
        public bool IsInitialized;
        BaseGame game;
        BaseGameView gameView;

        /// <summary>
        /// Shows the levels around heartLvl; isRecalculate rebuilds the cells now, then the grid
        /// scrolls to the current level if asked.
        /// </summary>
        public void Initialize(BaseGame game, BaseGameView gameView, int heartLvl, bool isScrollToCurrent, bool isRecalculate)
        {
            this.game = game;
            this.gameView = gameView;
            // Both fields are set before the Ext call and before any grid build, so the delegate
            // callbacks read the new level.
            HeartLvl = heartLvl;
            IsScrollToCurrent = isScrollToCurrent;
            HeartLvlScrollerExt.Initialize(game, gameView, this, heartLvl, isScrollToCurrent);
            // The grid is rebuilt on the first call or when isRecalculate is true. For example, a
            // first call with false still builds, because IsInitialized is false. A second call
            // with false skips the rebuild and only updates the fields and runs post-setup on the
            // existing cells.
            if (isRecalculate || !IsInitialized)
            {
                enhancedGrid.InitializeGrid(this);
            }
            IsInitialized = true;
            // Post-setup runs on every call, rebuilt or not, so it is where follow-up steps such
            // as scrolling to the current level can happen.
            HeartLvlScrollerExt.OnPostInitialize(game, gameView, this);
        }

        public IEnhancedGridCell GetActiveCellByDataIndex(int dataIndex)
        {
            // Only active cells are searched, so the result is null when that level's cell is not
            // currently instantiated.
            return enhancedGrid.GetActiveCells().FirstOrDefault(cell => cell.DataIndex == dataIndex);
        }

        public int GetCellCount(EnhancedGrid grid) => HeartLvlScrollerExt.GetCellCount(game, gameView, this, grid);
        public GameObject GetCellPrefab(EnhancedGrid grid, int dataIndex) => HeartLvlScrollerExt.GetCellPrefab(game, gameView, this, dataIndex).gameObject;
        public void UpdateCell(EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout) => HeartLvlScrollerExt.UpdateCell(game, gameView, this, grid, cell, dataIndex, repeatIndex, cellLayout, groupLayout);
    }
}
