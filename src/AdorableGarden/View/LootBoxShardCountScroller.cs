/*
 * A grid scroller that lists a featured loot box's shard counts. It follows the same sequence as
 * the odds scroller: store the context and the loot box id, run the extension's PreInitialize and
 * OnInitialize, then Build. Every GridScroller hook forwards to LootBoxShardCountScrollerExt with
 * the stored game and game view.
 */
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.AdorableGarden.Model;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The shard counts a featured loot box can give and the chance of each (LootBoxShardCountScrollerExt).
    /// </summary>
    public class LootBoxShardCountScroller : GridScroller
    {
        /// <summary>
        /// One prefab serves every row, so there are no header cells here.
        /// </summary>
        public EnhancedGridCell cellPrefab;
        public string LootboxTemplateId;

        /// <summary>
        /// Private context set only in Initialize. The hooks forward null if they run before it.
        /// </summary>
        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView, string lootboxTemplateId, bool isDelayLoad)
        {
            this.game = game;
            this.gameView = gameView;
            // Stored before PreInitialize and OnInitialize so both can read which loot box to
            // show.
            LootboxTemplateId = lootboxTemplateId;
            LootBoxShardCountScrollerExt.PreInitialize(game, gameView, this);
            // The delay flag only reaches the extension; Build below is called either way.
            LootBoxShardCountScrollerExt.OnInitialize(game, gameView, this, isDelayLoad);
            Build();
        }

        protected override void InitializeData() => LootBoxShardCountScrollerExt.InitializeData(game, gameView, this);

        /// <summary>
        /// Public refresh entry point, usable once Initialize has stored the context.
        /// </summary>
        public void Refresh() => LootBoxShardCountScrollerExt.Refresh(game, gameView, this);

        protected override void OnPostInitialize() => LootBoxShardCountScrollerExt.OnPostInitialize(game, gameView, this);

        public override EnhancedGridCell GetCellPrefab(int dataIndex) => LootBoxShardCountScrollerExt.GetCellPrefab(game, gameView, this, dataIndex);

        public override int GetCellCount(EnhancedGrid grid) => LootBoxShardCountScrollerExt.GetCellCount(game, gameView, this, grid);

        public override void UpdateCell(EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout) => LootBoxShardCountScrollerExt.UpdateCell(game, gameView, this, grid, cell, dataIndex, repeatIndex, cellLayout, groupLayout);
    }
}
