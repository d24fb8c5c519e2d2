/*
 * Supplies the enhanced grid behind the heart-level list, with one cell per level up to the max
 * display level. Every cell comes from the same prefab and is filled by HeartLvlCell with its
 * level.
 */
using echo17.EnhancedUI.EnhancedGrid;
using echo17.EnhancedUI.Helpers;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using UnityEngine;

namespace Miraren.AdorableGarden.View
{
  public static class HeartLvlScrollerExt
  {
    public static void Initialize(BaseGame game, BaseGameView gameView, HeartLvlScroller scroller, int heartLvl, bool isScrollToCurrent)
    {
      scroller.MaxDisplayLevel = heartLvl.GetMaxDisplayHeartLvl();
    }

    public static void OnPostInitialize(BaseGame game, BaseGameView gameView, HeartLvlScroller scroller)
    {
      if (!scroller.IsScrollToCurrent)
        return;
      // Runs only when scrolling to the current level was requested. It jumps with zero tween time
      // to data index HeartLvl and centers that cell. Because cells are offset by one, data index
      // 3 is the row for level 4.
      scroller.enhancedGrid.JumpToDataIndex(scroller.HeartLvl, default(TweenType), 0.0f, default(EnhancedGrid.EnhancedGridLoopJumpDirection), default(TweenType), 0.0f, default(EnhancedGrid.EnhancedGridLoopJumpDirection), centeringOnCellAnchor: new Vector2?(new Vector2(0.5f, 0.5f)), centeringOnGroupAnchor: new Vector2?());
    }

    public static EnhancedGridCell GetCellPrefab(BaseGame game, BaseGameView gameView, HeartLvlScroller scroller, int dataIndex)
    {
      return scroller.minorCellPrefab;
    }

    public static int GetCellCount(BaseGame game, BaseGameView gameView, HeartLvlScroller scroller, EnhancedGrid grid)
    {
      // The cell count is MaxDisplayLevel, which Initialize sets, so Initialize must run before
      // the grid asks for cells.
      return scroller.MaxDisplayLevel;
    }

    public static void UpdateCell(BaseGame game, BaseGameView gameView, HeartLvlScroller scroller, EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout)
    {
      // Data indexes start at 0 while levels start at 1, so cell 0 shows level 1.
      var heartLvlCell = cell as HeartLvlCell;

      heartLvlCell.Initialize(game, gameView, scroller.MaxDisplayLevel, scroller.HeartLvl, dataIndex + 1);
    }
  }
}
