/*
 * Manages two dropdown slots. Any root node opens in slot 0 and any other node opens in slot 1, so
 * deeper levels replace each other. Picking a group opens its children in the matching slot, and
 * picking a leaf raises onFilterAddRequested with that node. Closing deactivates the view, unloads
 * every anchor and clears Dropdowns.
 */
using I2.Loc;
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using Miraren.Util;
using UnityEngine;


namespace Miraren.AdorableGarden.View {

  public static class UIHouseDecorFilterDropdownViewExt {

    public static void Initialize(HouseGame game, HouseGameView gameView, UIHouseDecorFilterDropdownView dropdownView) {
      dropdownView.gameObject.SetActive(false);
    }

    public static UIHouseDecorFilterDropdownScroller OpenDropdown(HouseGame game, HouseGameView gameView, UIHouseDecorFilterDropdownView dropdownView, object filterParent) {
      // The view is activated before validation, so a non-node argument leaves it visible and
      // returns null without a new scroller.
      dropdownView.gameObject.SetActive(true);

      if (!(filterParent is HouseDecorFilterNode filterNode)) {
        SkyDebug.LogError($"[UIHouseDecorFilterDropdownViewExt].OpenDropdown FilterParent not valid");
        return null;
      }

      // Example: the root opens in slot 0; its SubType group, and any node below that, opens in
      // slot 1.
      int dropdownIndex = filterNode.IsRoot() ? 0 : 1;
      if (dropdownView.Dropdowns == null) {
        dropdownView.Dropdowns = new UIHouseDecorFilterDropdownScroller[2];
      }
      UIHouseDecorFilterDropdownScroller dropdownScroller = dropdownView.anchorDropdowns[dropdownIndex].AddOrGetChild<UIHouseDecorFilterDropdownScroller>();
      // AddOrGetChild can return an existing scroller, so its callback is reset before a single
      // handler is attached.
      dropdownScroller.onFilterSelectionChanged = null;
      dropdownScroller.onFilterSelectionChanged += (int oldIndex, int newIndex) => OnScrollerFilterSelectionChanged(game, gameView, dropdownView, dropdownScroller, oldIndex, newIndex);
      dropdownScroller.Initialize(game, gameView, filterParent, false, false);
      dropdownView.Dropdowns[dropdownIndex] = dropdownScroller;

      return dropdownScroller;
    }

    public static void CloseAllDropdowns(UIHouseDecorFilterDropdownView dropdownView) {
      dropdownView.gameObject.SetActive(false);

      foreach (UIAnchor dropdown in dropdownView.anchorDropdowns) {
        dropdown?.Unload();
      }
      dropdownView.Dropdowns = null;
    }

    public static void Unload(UIHouseDecorFilterDropdownView dropdownView) {
      CloseAllDropdowns(dropdownView);
    }

    public static void OnCloseButtonClick(UIHouseDecorFilterDropdownView dropdownView) {
      CloseAllDropdowns(dropdownView);
    }

    private static void OnScrollerFilterSelectionChanged(HouseGame game, HouseGameView gameView, UIHouseDecorFilterDropdownView dropdownView, UIHouseDecorFilterDropdownScroller scroller, int oldIndex, int newIndex) {
      HouseDecorFilterNode filterNode = scroller.FilterParent.GetChild(newIndex);
      if (filterNode != null) {
        // Leaves become filters, while groups open the next level through OpenDropdown.
        if (filterNode.IsLeaf()) {
          dropdownView.onFilterAddRequested?.Invoke(filterNode);
        } else {
          OpenDropdown(game, gameView, dropdownView, filterNode);
        }
      }
    }
  }
}
