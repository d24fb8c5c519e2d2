using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// UIHouseOursHouseSelectScroller; UIHouseOursHouseSelectScrollerExt holds its logic.
    /// </summary>
    public partial class UIHouseOursHouseSelectScroller : MonoBehaviour
    {
        HouseGameView gameView;

        public void Initialize(HouseGameView gameView)
        {
            this.gameView = gameView;
        }

        public void PreInitialize(Model.HouseGame game) => UIHouseOursHouseSelectScrollerExt.PreInitialize(game, gameView, this);
        public void InitializeData(Model.HouseGame game) => UIHouseOursHouseSelectScrollerExt.InitializeData(game, gameView, this);
        public void Refresh(Model.HouseGame game) => UIHouseOursHouseSelectScrollerExt.Refresh(game, gameView, this);
        public void OnPostInitialize(Model.HouseGame game) => UIHouseOursHouseSelectScrollerExt.OnPostInitialize(game, gameView, this);
        public void OnHouseSelectedChanged(Model.HouseGame game, int selectedHouseIndex) => UIHouseOursHouseSelectScrollerExt.OnHouseSelectedChanged(game, gameView, this, selectedHouseIndex);
        public Miraren.UI.EnhancedGridCell GetCellPrefab(Model.HouseGame game, int dataIndex) => UIHouseOursHouseSelectScrollerExt.GetCellPrefab(game, gameView, this, dataIndex);
        public int GetCellCount(Model.HouseGame game, EnhancedGrid grid) => UIHouseOursHouseSelectScrollerExt.GetCellCount(game, gameView, this, grid);
        public void UpdateCell(Model.HouseGame game, EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout) => UIHouseOursHouseSelectScrollerExt.UpdateCell(game, gameView, this, grid, cell, dataIndex, repeatIndex, cellLayout, groupLayout);
    }
}
