/*
 * Feeds the tower rows to an EnhancedGrid. The cell count is the tower height and every cell uses
 * the line prefab. UpdateChildCell initializes the line for a data index with the tower width and
 * its fancy flag, then records it in Lines. Initialize must run first because it allocates Lines
 * with one slot per row; Refresh walks that array and refreshes each line present.
 */
using UnityEngine;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.UI;
using DG.Tweening;

namespace Miraren.AdorableGarden.View
{
    public static class UITowerGridViewExt
    {
        public static void Initialize(GardenGame game, GardenGameView gameView, UITowerGridView gridView, UITowerGameView towerView, EventMediator mediator, Vector2Int towerSize)
        {
            gridView.Lines = new UITowerGridLineView[towerSize.y];
        }

        public static void Refresh(GardenGame game, GardenGameView gameView, UITowerGridView gridView, UITowerGameView towerView)
        {
            foreach (UITowerGridLineView lineView in gridView.Lines)
            {
                (lineView as EnhancedGridCell)?.Refresh();
            }
        }

        public static void OnUnload(GardenGame game, GardenGameView gameView, UITowerGridView gridView, UITowerGameView towerView)
        {
        }

        public static EnhancedGridCell GetCellPrefab(BaseGame game, BaseGameView gameView, UITowerGridView gridView, int dataIndex)
        {
            // Out-of-range indexes only log a warning; the line prefab is still returned.
            if (gridView.TowerSize.y == 0)
            {
                SkyDebug.LogWarning($"[{nameof(UITowerGridViewExt)}].{nameof(GetCellPrefab)} TowerSize is null!");
            }
            else if (dataIndex >= gridView.TowerSize.y)
            {
                SkyDebug.LogWarning($"[{nameof(UITowerGridViewExt)}].{nameof(GetCellPrefab)} dataIndex {dataIndex} but count is {gridView.TowerSize.y}");
            }

            return gridView.CellPrefab.GetPrefab<UITowerGridLineView>();
        }

        public static int GetCellCount(BaseGame game, BaseGameView gameView, UITowerGridView gridView, EnhancedGrid grid)
        {
            return gridView.TowerSize.y;
        }

        public static void UpdateChildCell(BaseGame game, BaseGameView gameView, UITowerGridView gridView, EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout)
        {
            UITowerGridLineView lineView = cell as UITowerGridLineView;

            // A row is fancy when its index appears in the tower view's FancyLineIds.
            bool isLineFancy = gridView.TowerView.FancyLineIds.Contains(dataIndex);

            lineView.Initialize(game, gameView, gridView.TowerView, gridView.Mediator, gridView.TowerView.Size.x, dataIndex, isLineFancy);
            
            // This slot is overwritten each time the grid updates a cell for that index, so the
            // array holds the latest line bound to each row.
            gridView.Lines[dataIndex] = lineView;
        }
    }
}
