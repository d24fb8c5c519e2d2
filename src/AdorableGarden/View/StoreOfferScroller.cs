using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;
using Miraren.SkyStore;
using Miraren.UI;
using System.Collections.Generic;
using UnityEngine;
using echo17.EnhancedUI.EnhancedGrid;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// StoreOfferScroller; StoreOfferScrollerExt holds its logic.
    /// </summary>
    public class StoreOfferScroller : MonoBehaviour
    {
        BaseGame game;
        BaseGameView gameView;

        public void InitializeData(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            StoreOfferScrollerExt.InitializeData(game, gameView, this);
        }

        public void OnUnload() => StoreOfferScrollerExt.OnUnload(game, gameView, this);

        public void OnRefresh() => StoreOfferScrollerExt.OnRefresh(game, gameView, this);

        public void OnPostInitialize() => StoreOfferScrollerExt.OnPostInitialize(game, gameView, this);

        public EnhancedGridCell GetCellPrefab(int dataIndex) => StoreOfferScrollerExt.GetCellPrefab(game, gameView, this, dataIndex);

        public CellProperties GetCellProperties(EnhancedGrid grid, int dataIndex) => StoreOfferScrollerExt.GetCellProperties(game, gameView, this, grid, dataIndex);

        public int GetCellCount(EnhancedGrid grid) => StoreOfferScrollerExt.GetCellCount(game, gameView, this, grid);

        public void UpdateCell(EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout) => StoreOfferScrollerExt.UpdateCell(game, gameView, this, grid, cell, dataIndex, repeatIndex, cellLayout, groupLayout);
    }
}
