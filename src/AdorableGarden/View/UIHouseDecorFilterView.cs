/*
 * Filter bar that combines a selected-filters scroller, a dropdown view and a clear-all button
 * over a HouseDecorFilterTreeModel. Initialize stores the game, the view and the model, and
 * UIHouseDecorFilterViewExt does the wiring. Other views call IsInFilter, IsLootboxInFilter or
 * IsPetInFilter to decide what to show, and onFilterChanged tells the owner when the selection
 * changes.
 */
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.Rendering;
using UnityEngine.UI;
using System;
using System.Collections;
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.AdorableGarden.Loot;
using System.Collections.Generic;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIHouseDecorFilterView; UIHouseDecorFilterViewExt holds its logic.
    /// </summary>
    public partial class UIHouseDecorFilterView : MonoBehaviour
    {
        public HouseDecorFilterTreeModel FilterModel { get; set; }
        /// <summary>
        /// SelectedFilters starts as an empty list, so readers get no null before any filter is
        /// chosen.
        /// </summary>
        public List<object> SelectedFilters { get; set; } = new List<object>();
        public Button clearAllButton;
        public UIHouseDecorFilterDropdownView dropdownView;
        public bool isSingleFilter;
        public Action onFilterChanged;
        public UIHouseDecorFilterSelectedScroller selectedScroller;
        HouseGame game;
        HouseGameView gameView;
        public void Initialize(HouseGame game, HouseGameView gameView, House house, object filterModel)
        {
            this.game = game;
            this.gameView = gameView;
            // FilterModel is null when filterModel is not a HouseDecorFilterTreeModel; the Ext
            // still receives the raw object and the house.
            FilterModel = filterModel as HouseDecorFilterTreeModel;
            UIHouseDecorFilterViewExt.Initialize(game, gameView, this, house, filterModel);
        }

        public void ClearAllFilters() => UIHouseDecorFilterViewExt.ClearAllFilters(game, gameView, this);
        public bool IsInFilter(string decorTemplateId) => UIHouseDecorFilterViewExt.IsInFilter(game, gameView, this, decorTemplateId);
        public bool IsLootboxInFilter(string lootboxTemplateId) => UIHouseDecorFilterViewExt.IsLootboxInFilter(game, gameView, this, lootboxTemplateId);
        public bool IsPetInFilter(string petTemplateId) => UIHouseDecorFilterViewExt.IsPetInFilter(game, gameView, this, petTemplateId);
        public void OnClearAllButtonClick() => UIHouseDecorFilterViewExt.OnClearAllButtonClick(game, gameView, this);
        public void OnCloseButtonClick() => UIHouseDecorFilterViewExt.OnCloseButtonClick(game, gameView, this);
    }
}
