using System.Collections.Generic;
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The offers of one type in a two-column grid of short and long cells; OfferDatas holds the
    /// layout of each offer, index for index with CellDatas (StoreOfferScrollerExt).
    /// </summary>
    public class StoreOfferScroller : StoreScrollerBase
    {
        public EnhancedGridCell cellPrefab;
        public EnhancedGridCell cellWithItemsPrefab;
        /// <summary>
        /// A cell wider than this takes a full row.
        /// </summary>
        public float longCellWidthThreshold;
        public List<object> OfferDatas = new List<object>();

        protected override void InitializeData() => StoreOfferScrollerExt.InitializeData(game, gameView, this);

        protected override void OnPostInitialize()
        {
            StoreOfferScrollerExt.OnPostInitialize(game, gameView, this);
            base.OnPostInitialize();
        }

        public override void OnUnload() => StoreOfferScrollerExt.OnUnload(game, gameView, this);

        public override void OnRefresh() => StoreOfferScrollerExt.OnRefresh(game, gameView, this);

        public override EnhancedGridCell GetCellPrefab(int dataIndex) => StoreOfferScrollerExt.GetCellPrefab(game, gameView, this, dataIndex);

        public CellProperties GetCellProperties(EnhancedGrid grid, int dataIndex) => StoreOfferScrollerExt.GetCellProperties(game, gameView, this, grid, dataIndex);

        public override int GetCellCount(EnhancedGrid grid) => StoreOfferScrollerExt.GetCellCount(game, gameView, this, grid);

        public override void UpdateCell(EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout) => StoreOfferScrollerExt.UpdateCell(game, gameView, this, grid, cell, dataIndex, repeatIndex, cellLayout, groupLayout);
    }
}
