using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
using Miraren.UI;
using Miraren.Util.Config;
using Miraren.Util;
using System.Linq;
using System;
using UnityEngine;
using echo17.EnhancedUI.EnhancedGrid;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// StoreScroller; StoreScrollerExt holds its logic.
    /// </summary>
    public class StoreScroller : StoreScrollerBase
    {
        BaseGame game;
        BaseGameView gameView;

        public void InitializeData(BaseGame game, BaseGameView gameView)
        {
            this.game = game;
            this.gameView = gameView;
            StoreScrollerExt.InitializeData(game, gameView, this);
        }

        public void OnPostInitialize() => StoreScrollerExt.OnPostInitialize(game, gameView, this);

        public void OnRefresh() => StoreScrollerExt.OnRefresh(game, gameView, this);

        public void OnUnload() => StoreScrollerExt.OnUnload(game, gameView, this);

        public StoreItemCell GetCellByOfferId(string offerId) => StoreScrollerExt.GetCellByOfferId(this, offerId);

        public EnhancedGridCell GetCellPrefab(int dataIndex) => StoreScrollerExt.GetCellPrefab(game, gameView, this, dataIndex);

        public int GetCellCount(EnhancedGrid grid) => StoreScrollerExt.GetCellCount(game, gameView, this, grid);

        public void UpdateCell(EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout) => StoreScrollerExt.UpdateCell(game, gameView, this, grid, cell, dataIndex, repeatIndex, cellLayout, groupLayout);
    }
}
