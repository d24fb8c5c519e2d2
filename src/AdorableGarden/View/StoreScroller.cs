/*
 * A store scroller that fills StoreScrollerBase's hooks by calling StoreScrollerExt with the
 * inherited game and view. The hooks cover building data, post-initialize, refresh, unload, prefab
 * choice, cell count and cell updates. In post-initialize the Ext step runs before the base step.
 */
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The store tab's list: a header and the offer and set rows of each category of its offer
    /// type (StoreScrollerExt).
    /// </summary>
    public class StoreScroller : StoreScrollerBase
    {
        /// <summary>
        /// The three prefabs the Ext can return for a data index.
        /// </summary>
        public EnhancedGridCell headerPrefab;
        public EnhancedGridCell itemCellPrefab;
        public EnhancedGridCell lootboxCellPrefab;

        protected override void InitializeData() => StoreScrollerExt.InitializeData(game, gameView, this);

        protected override void OnPostInitialize()
        {
            StoreScrollerExt.OnPostInitialize(game, gameView, this);
            // Runs after the Ext, so the base step sees what the Ext prepared.
            base.OnPostInitialize();
        }

        public override void OnRefresh() => StoreScrollerExt.OnRefresh(game, gameView, this);

        public override void OnUnload() => StoreScrollerExt.OnUnload(game, gameView, this);

        /// <summary>
        /// Hides the base GetCellByOfferId and returns a StoreItemCell; a call through a
        /// StoreScrollerBase reference still runs the base version.
        /// </summary>
        public new StoreItemCell GetCellByOfferId(string offerId) => StoreScrollerExt.GetCellByOfferId(this, offerId);

        public override EnhancedGridCell GetCellPrefab(int dataIndex) => StoreScrollerExt.GetCellPrefab(game, gameView, this, dataIndex);

        public override int GetCellCount(EnhancedGrid grid) => StoreScrollerExt.GetCellCount(game, gameView, this, grid);

        public override void UpdateCell(EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout) => StoreScrollerExt.UpdateCell(game, gameView, this, grid, cell, dataIndex, repeatIndex, cellLayout, groupLayout);
    }
}
