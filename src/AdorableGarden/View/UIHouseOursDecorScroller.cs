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
    /// UIHouseOursDecorScroller; UIHouseOursDecorScrollerExt holds its logic.
    /// </summary>
    public partial class UIHouseOursDecorScroller : MonoBehaviour
    {
        public EnhancedGridCell decorCellPrefab;
        public EnhancedGridCell emptyPrefab;
        public EnhancedGridCell getMorePrefab;
        public EnhancedGridCell petCellPrefab;
        public Action<string> onDecorClick;
        public Action<string> onPetClick;
        public EnhancedGrid enhancedGrid;
        public List<object> CellDatas { get; set; }
        public UIHouseDecorFilterView FilterView { get; set; }
        public HouseType HouseType { get; set; }
        public List<string> SeenDecorIds { get; set; }
        HouseGame game;
        HouseGameView gameView;
        public void PreInitialize(HouseCategory houseCategory) => UIHouseOursDecorScrollerExt.PreInitialize(game, gameView, this, houseCategory);
        public void OnInitialize(HouseGame game, HouseGameView gameView, bool isDelayLoad)
        {
            this.game = game;
            this.gameView = gameView;
            UIHouseOursDecorScrollerExt.OnInitialize(game, gameView, this, isDelayLoad);
        }

        public void InitializeData() => UIHouseOursDecorScrollerExt.InitializeData(game, gameView, this);
        public void OnPostInitialize() => UIHouseOursDecorScrollerExt.OnPostInitialize(game, gameView, this);
        public void Refresh() => UIHouseOursDecorScrollerExt.Refresh(game, gameView, this);
        public void RefreshAlerts() => UIHouseOursDecorScrollerExt.RefreshAlerts(game, gameView, this);
        public void RefreshAlert(string decorTemplateId) => UIHouseOursDecorScrollerExt.RefreshAlert(game, gameView, this, decorTemplateId);
        public void OnHide() => UIHouseOursDecorScrollerExt.OnHide(game, gameView, this);
        public void OnModelEventOwnedPetUpdated(ModelEventOwnedPetUpdatedData eventData) => UIHouseOursDecorScrollerExt.OnModelEventOwnedPetUpdated(game, gameView, this, eventData);
        public void OnDisplayChanged(bool isDisplay) => UIHouseOursDecorScrollerExt.OnDisplayChanged(this, isDisplay);
        public EnhancedGridCell GetCellPrefab(int dataIndex) => UIHouseOursDecorScrollerExt.GetCellPrefab(game, gameView, this, dataIndex);
        public int GetCellCount(EnhancedGrid grid) => UIHouseOursDecorScrollerExt.GetCellCount(game, gameView, this, grid);
        public void UpdateChildCell(EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout) => UIHouseOursDecorScrollerExt.UpdateChildCell(game, gameView, this, grid, cell, dataIndex, repeatIndex, cellLayout, groupLayout);
        public UIHouseDecorCell ScrollToAndGetDecorCell(string decorTemplateId) => UIHouseOursDecorScrollerExt.ScrollToAndGetDecorCell(this, decorTemplateId);
    }
}
