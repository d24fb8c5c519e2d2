/*
 * Scroller for opened rewards. Initialize stores the garden context and the chests and builds at
 * once. Every GridScroller hook forwards to LootScrollerExt, so data preparation, cell choice and
 * cell filling all live there.
 */
using System.Collections.Generic;
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The list of opened rewards, consolidated and sorted (LootScrollerExt).
    /// </summary>
    public class LootScroller : GridScroller
    {
        public EnhancedGridCell cellPrefab;
        /// <summary>
        /// Holds the list it was given, not a copy, so later changes by the caller are visible
        /// here.
        /// </summary>
        public List<LootChest> Chests;

        GardenGame game;
        GardenGameView gameView;

        public void Initialize(GardenGame game, GardenGameView gameView, List<LootChest> chests)
        {
            this.game = game;
            this.gameView = gameView;
            // Chests are set before Build so the data step can read them.
            Chests = chests;
            // There are no pre-initialize or delay steps here, unlike the loot box scrollers.
            Build();
        }

        /// <summary>
        /// Prepares the rows from Chests with the stored garden context.
        /// </summary>
        protected override void InitializeData() => LootScrollerExt.InitializeData(game, gameView, this);

        protected override void OnPostInitialize() => LootScrollerExt.OnPostInitialize(game, gameView, this);

        public override EnhancedGridCell GetCellPrefab(int dataIndex) => LootScrollerExt.GetCellPrefab(game, gameView, this, dataIndex);

        public override int GetCellCount(EnhancedGrid grid) => LootScrollerExt.GetCellCount(game, gameView, this, grid);

        public override void UpdateCell(EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout) => LootScrollerExt.UpdateCell(game, gameView, this, grid, cell, dataIndex, repeatIndex, cellLayout, groupLayout);
    }
}
