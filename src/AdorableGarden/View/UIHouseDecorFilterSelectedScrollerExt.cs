/*
 * Lists the chosen filters followed by one add-filter cell. The cell count is Filters.Count plus
 * one, or 1 when Filters is null. An empty or null list shows the large add prefab. Otherwise the
 * last index shows the small add prefab and every other index shows a selected-filter cell. Those
 * cells report their node through onRemoveFilterClick.
 */
using I2.Loc;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Localize;
using Miraren.UI;
using Miraren.Util;
using echo17.EnhancedUI.EnhancedGrid;
using System;
using UnityEngine;


namespace Miraren.AdorableGarden.View {
  public static class UIHouseDecorFilterSelectedScrollerExt {

    public static void OnInitialize(HouseGame game, HouseGameView gameView, UIHouseDecorFilterSelectedScroller scroller, bool isDelayLoad, bool isKeepPosition = true) {
    }

    public static void InitializeData(HouseGame game, HouseGameView gameView, UIHouseDecorFilterSelectedScroller scroller) {
    }

    public static EnhancedGridCell GetCellPrefab(HouseGame game, HouseGameView gameView, UIHouseDecorFilterSelectedScroller scroller, int dataIndex) {
      // Example: with two filters the count is 3, so indices 0 and 1 use the selected prefab and
      // index 2 the small add prefab.
      if (scroller.Filters == null || scroller.Filters.Count == 0) {
        return scroller.addFilterPrefab;
      }
      if (dataIndex == scroller.Filters.Count) { //add_filter_button
        return scroller.addFilterSmallPrefab;
      }
      return scroller.selectedFilterPrefab;
    }

    public static int GetCellCount(HouseGame game, HouseGameView gameView, UIHouseDecorFilterSelectedScroller scroller, EnhancedGrid grid) {
      if (scroller.Filters == null) {
        return 1;
      }
      return scroller.Filters.Count + 1; //placeholder: add_filter_button
    }

    public static void UpdateCell(HouseGame game, HouseGameView gameView, UIHouseDecorFilterSelectedScroller scroller, EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout) {
      // The add cell's handler is reset each time because cells are reused, and it raises
      // onAddFilterClick.
      if (scroller.Filters == null || dataIndex == scroller.Filters.Count) { //add_filter_button
        (cell as UIHouseDecorFilterSelectAddCell).onClick = null;
        (cell as UIHouseDecorFilterSelectAddCell).onClick += () => scroller.onAddFilterClick?.Invoke();
        return;
      }

      var filterCell = cell as UIHouseDecorFilterSelectedCell;
      // An entry that is not a filter node gives null, which leaves the text null and reports null
      // on removal.
      HouseDecorFilterNode filterNode = scroller.Filters[dataIndex] as HouseDecorFilterNode;
      filterCell.filterText.SetText(filterNode?.Name, true);

      // The previous handler is cleared so a reused cell removes only the filter it now shows.
      filterCell.onClick = null;
      filterCell.onClick += () => scroller.onRemoveFilterClick?.Invoke(filterNode);
    }
  }
}
