/*
 * Drives the grid for one dropdown level. The cell count equals the child count of FilterParent,
 * and each cell shows the child at its data index. SelectedIndex tracks the chosen row, with -1
 * meaning none. A click moves the highlight and raises onFilterSelectionChanged with the old and
 * new indices. OnInitialize and RefreshAlert do nothing.
 */
using I2.Loc;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Localize;
using Miraren.UI;
using Miraren.Util;
using echo17.EnhancedUI.EnhancedGrid;
using UnityEngine;
using TMPro;


namespace Miraren.AdorableGarden.View {
  public static class UIHouseDecorFilterDropdownScrollerExt {

    public static void OnInitialize(HouseGame game, HouseGameView gameView, UIHouseDecorFilterDropdownScroller scroller, bool isDelayLoad, bool isKeepPosition = true) {
    }

    public static void InitializeData(HouseGame game, HouseGameView gameView, UIHouseDecorFilterDropdownScroller scroller) {
      // -1 means no row is selected, so UpdateCell highlights nothing.
      scroller.SelectedIndex = -1;
    }

    public static void RefreshAlert(HouseGame game, HouseGameView gameView, UIHouseDecorFilterDropdownScroller scroller, string decorTemplateId) {
    }

    public static void OnPostInitialize(HouseGame game, HouseGameView gameView, UIHouseDecorFilterDropdownScroller scroller) {
      scroller.GetComponent<AnimSimple>()?.Play();
    }

    private static void OnCellViewClick(HouseGame game, HouseGameView gameView, UIHouseDecorFilterDropdownScroller scroller, UIHouseDecorFilterDropdownCell cellView) {
      int oldIndex = -1;
      // The previous row loses its highlight only if its cell is still active; oldIndex stays -1
      // when nothing was selected.
      if (scroller.SelectedIndex >= 0) {
        (scroller.GetActiveCellByDataIndex(scroller.SelectedIndex) as UIHouseDecorFilterDropdownCell)?.SetIsSelected(false);
        oldIndex = scroller.SelectedIndex;
      }
      HouseDecorFilterNode filterNode = scroller.FilterParent.GetChild(cellView.DataIndex);
      // Only group nodes stay highlighted, because they open another level. A leaf click still
      // updates SelectedIndex but leaves the cell unhighlighted.
      if (filterNode?.IsLeaf() == false) {
        cellView.SetIsSelected(true);
      }
      scroller.SelectedIndex = cellView.DataIndex;

      scroller.onFilterSelectionChanged?.Invoke(oldIndex, scroller.SelectedIndex);
    }

    public static EnhancedGridCell GetCellPrefab(HouseGame game, HouseGameView gameView, UIHouseDecorFilterDropdownScroller scroller, int dataIndex) {
      return scroller.cellPrefab;
    }

    public static int GetCellCount(HouseGame game, HouseGameView gameView, UIHouseDecorFilterDropdownScroller scroller, EnhancedGrid grid) {
      // A missing FilterParent gives an empty grid.
      return scroller.FilterParent?.GetChildCount() ?? 0;
    }

    public static void UpdateCell(HouseGame game, HouseGameView gameView, UIHouseDecorFilterDropdownScroller scroller, EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout) {
      HouseDecorFilterNode filterParent = scroller.FilterParent;
      UIHouseDecorFilterDropdownCell cellView = cell as UIHouseDecorFilterDropdownCell;
      cellView.Initialize(filterParent.GetChild(dataIndex));
      cellView.SetIsSelected(scroller.SelectedIndex == dataIndex);

      // Cells are reused for other rows, so the handler is cleared before adding; otherwise one
      // click would run handlers from earlier rows.
      cellView.onClick = null;
      cellView.onClick += () => OnCellViewClick(game, gameView, scroller, cellView);
    }

  }
}
