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
    /// UIHouseOursHouseSelectScroller; UIHouseOursHouseSelectScrollerExt holds its logic.
    /// </summary>
    public partial class UIHouseOursHouseSelectScroller : MonoBehaviour
    {
        public EnhancedGridCell cellPrefab;
        public Action<int> onHouseSelected;
        HouseGame game;
        HouseGameView gameView;

        public void Initialize(HouseGame game, HouseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
        }

        public void PreInitialize() => UIHouseOursHouseSelectScrollerExt.PreInitialize(game, gameView, this);
        public void InitializeData() => UIHouseOursHouseSelectScrollerExt.InitializeData(game, gameView, this);
        public void Refresh() => UIHouseOursHouseSelectScrollerExt.Refresh(game, gameView, this);
        public void OnPostInitialize() => UIHouseOursHouseSelectScrollerExt.OnPostInitialize(game, gameView, this);
        public void OnHouseSelectedChanged(int selectedHouseIndex) => UIHouseOursHouseSelectScrollerExt.OnHouseSelectedChanged(game, gameView, this, selectedHouseIndex);
        public Miraren.UI.EnhancedGridCell GetCellPrefab(int dataIndex) => UIHouseOursHouseSelectScrollerExt.GetCellPrefab(game, gameView, this, dataIndex);
        public int GetCellCount(EnhancedGrid grid) => UIHouseOursHouseSelectScrollerExt.GetCellCount(game, gameView, this, grid);
        public void UpdateCell(EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout) => UIHouseOursHouseSelectScrollerExt.UpdateCell(game, gameView, this, grid, cell, dataIndex, repeatIndex, cellLayout, groupLayout);
    }
}
