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
    /// StoreHouseDecorScroller; StoreHouseDecorScrollerExt holds its logic.
    /// </summary>
    public partial class StoreHouseDecorScroller : MonoBehaviour
    {
        public EnhancedGridCell decorCellWithCostPrefab;
        public EnhancedGridCell headerPrefab;
        public Action<string> onDecorClick;
        public GameObject noDecorPanel;
        public CanvasGroup scrollerCanvasGroup;
        public List<string> DecorIds { get; set; }
        public HouseDecorType DecorType { get; set; }
        public string HouseTemplateId { get; set; }
        public List<string> OwnedDecorIds { get; set; }
        BaseGame game;
        BaseGameView gameView;
        public void PreInitialize(string houseTemplateId) => StoreHouseDecorScrollerExt.PreInitialize(game, gameView, this, houseTemplateId);
        public void OnInitialize(BaseGame game, BaseGameView gameView, bool isDelayLoad, bool isKeepPosition)
        {
            this.game = game;
            this.gameView = gameView;
            StoreHouseDecorScrollerExt.OnInitialize(game, gameView, this, isDelayLoad, isKeepPosition);
        }

        public void InitializeData() => StoreHouseDecorScrollerExt.InitializeData(game, gameView, this);
        public void Refresh() => StoreHouseDecorScrollerExt.Refresh(game, gameView, this);
        public void RefreshAlerts() => StoreHouseDecorScrollerExt.RefreshAlerts(game, gameView, this);
        public void RefreshAlert(string decorTemplateId) => StoreHouseDecorScrollerExt.RefreshAlert(game, gameView, this, decorTemplateId);
        public void OnPostInitialize() => StoreHouseDecorScrollerExt.OnPostInitialize(game, gameView, this);
        public EnhancedGridCell GetCellPrefab(int dataIndex) => StoreHouseDecorScrollerExt.GetCellPrefab(game, gameView, this, dataIndex);
        public int GetCellCount(EnhancedGrid grid) => StoreHouseDecorScrollerExt.GetCellCount(game, gameView, this, grid);
        public void UpdateCell(EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout) => StoreHouseDecorScrollerExt.UpdateCell(game, gameView, this, grid, cell, dataIndex, repeatIndex, cellLayout, groupLayout);
    }
}
