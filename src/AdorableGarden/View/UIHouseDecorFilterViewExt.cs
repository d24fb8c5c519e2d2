/*
 * Drives a decor filter bar made of a scroller of selected filter nodes, a dropdown for picking
 * new ones, and a clear-all button. Initialize empties the selection and wires the scroller and
 * dropdown callbacks to the handlers here. Adding, removing or clearing filters goes through
 * OnFilterChanged, which redraws the scroller, toggles the clear-all button and raises
 * onFilterChanged. The IsInFilter queries let callers test decor, lootbox or pet ids against the
 * current selection.
 */
using Miraren.AdorableGarden.Model;
using Miraren.UI;
using System.Collections.Generic;

namespace Miraren.AdorableGarden.View
{
    public static class UIHouseDecorFilterViewExt
    {
        #region Initialize
        public static void Initialize(HouseGame game, HouseGameView gameView, UIHouseDecorFilterView filterView, House house, object filterModel)
        {
            // A null list stays null here; OnFilterAddRequested creates it when the first filter
            // is added.
            filterView.SelectedFilters?.Clear();
            filterView.selectedScroller.Initialize(game, gameView, filterView.SelectedFilters, false, false);
            // Each callback is set to null before the handler is added, so calling Initialize
            // again replaces the handlers instead of stacking them, which would make one click
            // fire several times.
            filterView.selectedScroller.onAddFilterClick = null;
            filterView.selectedScroller.onAddFilterClick += () => OnAddFilterClick(game, gameView, filterView);
            filterView.selectedScroller.onRemoveFilterClick = null;
            filterView.selectedScroller.onRemoveFilterClick += filter => OnRemoveFilterRequested(game, gameView, filterView, filter);

            filterView.dropdownView.Initialize(game, gameView);
            filterView.dropdownView.onFilterAddRequested = null;
            filterView.dropdownView.onFilterAddRequested += filterNode => OnFilterAddRequested(game, gameView, filterView, filterNode);
            // Hidden at start because the selection has just been emptied.
            filterView.clearAllButton?.gameObject.SetActive(false);
        }
        #endregion
        #region Event
        public static void ClearAllFilters(HouseGame game, HouseGameView gameView, UIHouseDecorFilterView filterView)
        {
            filterView.dropdownView.CloseAllDropdowns();
            // The dropdowns always close, but a change is raised only when there was something to
            // clear.
            if (filterView.SelectedFilters != null && filterView.SelectedFilters.Count > 0)
            {
                filterView.SelectedFilters.Clear();
                OnFilterChanged(game, gameView, filterView);
            }
        }
        public static bool IsInFilter(HouseGame game, HouseGameView gameView, UIHouseDecorFilterView filterView, string decorTemplateId)
        {
            // Every selected filter must accept the id. For example, with A and B selected, an id
            // passes only if both A and B accept it. An empty or null selection lets every id
            // through.
            if (filterView.SelectedFilters == null || filterView.SelectedFilters.Count == 0)
                return true;
            foreach (var tmpFilter in filterView.SelectedFilters)
            {
                var node = tmpFilter as HouseDecorFilterNode;
                if (!node.IsInFilter(decorTemplateId))
                    return false;
            }
            return true;
        }
        public static bool IsLootboxInFilter(HouseGame game, HouseGameView gameView, UIHouseDecorFilterView filterView, string lootboxTemplateId)
        {
            // Uses the same all-must-accept rule as IsInFilter, applied to lootbox template ids.
            if (filterView.SelectedFilters == null || filterView.SelectedFilters.Count == 0)
                return true;
            foreach (var tmpFilter in filterView.SelectedFilters)
            {
                var node = tmpFilter as HouseDecorFilterNode;
                if (!node.IsLootboxInFilter(lootboxTemplateId))
                    return false;
            }
            return true;
        }
        public static bool IsPetInFilter(HouseGame game, HouseGameView gameView, UIHouseDecorFilterView filterView, string petTemplateId)
        {
            // Uses the same all-must-accept rule as IsInFilter, applied to pet template ids.
            if (filterView.SelectedFilters == null || filterView.SelectedFilters.Count == 0)
                return true;
            foreach (var tmpFilter in filterView.SelectedFilters)
            {
                var node = tmpFilter as HouseDecorFilterNode;
                if (!node.IsPetInFilter(petTemplateId))
                    return false;
            }
            return true;
        }
        public static void OnClearAllButtonClick(HouseGame game, HouseGameView gameView, UIHouseDecorFilterView filterView)
        {
            ClearAllFilters(game, gameView, filterView);
        }
        public static void OnCloseButtonClick(HouseGame game, HouseGameView gameView, UIHouseDecorFilterView filterView)
        {
            filterView.dropdownView.CloseAllDropdowns();
        }
        private static void OnAddFilterClick(HouseGame game, HouseGameView gameView, UIHouseDecorFilterView filterView)
        {
            filterView.dropdownView.CloseAllDropdowns();
            var treeModel = filterView.FilterModel;
            // The dropdown always opens at the root of the filter tree.
            filterView.dropdownView.OpenDropdown(game, gameView, treeModel.Root);
        }
        private static void OnFilterChanged(HouseGame game, HouseGameView gameView, UIHouseDecorFilterView filterView)
        {
            // The scroller is rebuilt from the whole list rather than patched, so it matches
            // SelectedFilters after every change.
            filterView.selectedScroller.Initialize(game, gameView, filterView.SelectedFilters, false, false);
            var isEmpty = filterView.SelectedFilters == null || filterView.SelectedFilters.Count == 0;
            filterView.clearAllButton?.gameObject.SetActive(!isEmpty);
            filterView.onFilterChanged?.Invoke();
        }
        private static void OnFilterAddRequested(HouseGame game, HouseGameView gameView, UIHouseDecorFilterView filterView, object filter)
        {
            filterView.dropdownView.CloseAllDropdowns();
            // Picking a filter that is already selected only closes the dropdowns and raises no
            // change.
            if (filterView.SelectedFilters != null && filterView.SelectedFilters.Contains(filter))
            { }
            else
            {
                if (filterView.SelectedFilters == null)
                    filterView.SelectedFilters = new List<object>();
                var selectedNode = filter as HouseDecorFilterNode;
                // The loop walks backwards so RemoveAt does not shift entries that are still to be
                // checked. Each existing filter that cannot be combined with the new one is
                // dropped before the new one is appended. For example, with A and B selected and a
                // new C that cannot pair with A, the result is B, C.
                for (int i = filterView.SelectedFilters.Count - 1; i >= 0; i--)
                {
                    var tmpFilter = filterView.SelectedFilters[i];
                    var tmpFilterNode = tmpFilter as HouseDecorFilterNode;
                    if (!tmpFilterNode.IsCanFilterBoth(selectedNode))
                        filterView.SelectedFilters.RemoveAt(i);
                }
                filterView.SelectedFilters.Add(selectedNode);
                OnFilterChanged(game, gameView, filterView);
            }
        }
        private static void OnRemoveFilterRequested(HouseGame game, HouseGameView gameView, UIHouseDecorFilterView filterView, object filter)
        {
            // In multi-filter mode the remove button removes that filter. In single-filter mode it
            // reopens the dropdown from the root instead.
            if (filterView.isSingleFilter == false)
            {
                filterView.dropdownView.CloseAllDropdowns();
                // Removing a filter that is not in the list, or when there is no list, only closes
                // the dropdowns.
                if (filterView.SelectedFilters == null || !filterView.SelectedFilters.Contains(filter))
                { }
                else if (filterView.SelectedFilters.Remove(filter))
                    OnFilterChanged(game, gameView, filterView);
            }
            else
            {
                OnAddFilterClick(game, gameView, filterView);
            }
        }
        #endregion
    }
}
