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
    /// UIChallengeDecorScroller; UIChallengeDecorScrollerExt holds its logic.
    /// </summary>
    public partial class UIChallengeDecorScroller : MonoBehaviour
    {
        public EnhancedGridCell decorCellPrefab;
        public EnhancedGridCell decorCellWithCostPrefab;
        public EnhancedGridCell emptyPrefab;
        public EnhancedGridCell gachaPrefab;
        public EnhancedGridCell headerPrefab;
        public EnhancedGridCell petCellPrefab;
        public Action<string> onBuyDecorClick;
        public Action<string> onDecorClick;
        public Action<string> onPetClick;
        public EnhancedGrid enhancedGrid;
        public List<object> CellDatas { get; set; }
        public HouseChallengeDef ChallengeDef { get; set; }
        public UIHouseDecorFilterView FilterView { get; set; }
        public HouseType HouseType { get; set; }
        HouseGame game;
        HouseGameView gameView;
        public void PreInitialize(HouseCategory houseCategory) => UIChallengeDecorScrollerExt.PreInitialize(game, gameView, this, houseCategory);
        public void OnInitialize(HouseGame game, HouseGameView gameView, bool isDelayLoad)
        {
            this.game = game;
            this.gameView = gameView;
            UIChallengeDecorScrollerExt.OnInitialize(game, gameView, this, isDelayLoad);
        }

        public void InitializeData() => UIChallengeDecorScrollerExt.InitializeData(game, gameView, this);
        public void OnPostInitialize() => UIChallengeDecorScrollerExt.OnPostInitialize(game, gameView, this);
        public void Refresh() => UIChallengeDecorScrollerExt.Refresh(game, gameView, this);
        public void RefreshAlerts() => UIChallengeDecorScrollerExt.RefreshAlerts(game, gameView, this);
        public void RefreshAlert(string decorTemplateId) => UIChallengeDecorScrollerExt.RefreshAlert(game, gameView, this, decorTemplateId);
        public UIHouseDecorCell ScrollToAndGetDecorCell(string decorTemplateId) => UIChallengeDecorScrollerExt.ScrollToAndGetDecorCell(this, decorTemplateId);
        public void OnDisplayChanged(bool isDisplay) => UIChallengeDecorScrollerExt.OnDisplayChanged(this, isDisplay);
        public void OnModelEventOwnedPetUpdated(ModelEventOwnedPetUpdatedData eventData) => UIChallengeDecorScrollerExt.OnModelEventOwnedPetUpdated(game, gameView, this, eventData);
        public EnhancedGridCell GetCellPrefab(int dataIndex) => UIChallengeDecorScrollerExt.GetCellPrefab(game, gameView, this, dataIndex);
        public int GetCellCount(EnhancedGrid grid) => UIChallengeDecorScrollerExt.GetCellCount(game, gameView, this, grid);
        public void UpdateChildCell(EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout) => UIChallengeDecorScrollerExt.UpdateChildCell(game, gameView, this, grid, cell, dataIndex, repeatIndex, cellLayout, groupLayout);
    }
}
