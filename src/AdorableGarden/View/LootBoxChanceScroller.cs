/*
 * A grid scroller for loot box odds. Initialize stores the context and the loot box id, runs the
 * extension's PreInitialize and then its OnInitialize, and finally calls Build. The overridden
 * members are GridScroller hooks, and each one only forwards to LootBoxChanceScrollerExt with the
 * stored game and game view.
 */
using echo17.EnhancedUI.EnhancedGrid;
using Miraren.AdorableGarden.Model;
using Miraren.UI;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The odds of a loot box: a header row per rarity with its chance, then that rarity's items (LootBoxChanceScrollerExt).
    /// </summary>
    public class LootBoxChanceScroller : GridScroller
    {
        /// <summary>
        /// Two prefabs exist because rows come in two kinds, rarity headers and item cells.
        /// GetCellPrefab picks one per data index.
        /// </summary>
        public EnhancedGridCell headerPrefab;
        public EnhancedGridCell cellPrefab;
        public string LootboxTemplateId;

        /// <summary>
        /// Private context, set only in Initialize, and passed to every extension call.
        /// </summary>
        BaseGame game;
        BaseGameView gameView;

        public void Initialize(BaseGame game, BaseGameView gameView, string lootboxTemplateId, bool isDelayLoad)
        {
            this.game = game;
            this.gameView = gameView;
            // The id is stored before any extension step runs, so PreInitialize and OnInitialize
            // can read it.
            LootboxTemplateId = lootboxTemplateId;
            LootBoxChanceScrollerExt.PreInitialize(game, gameView, this);
            // isDelayLoad is handed to the extension unchanged. This class itself always calls
            // Build right after it.
            LootBoxChanceScrollerExt.OnInitialize(game, gameView, this, isDelayLoad);
            Build();
        }

        protected override void InitializeData() => LootBoxChanceScrollerExt.InitializeData(game, gameView, this);

        /// <summary>
        /// Public so callers can rebuild the shown data after Initialize. It uses the context
        /// Initialize stored.
        /// </summary>
        public void Refresh() => LootBoxChanceScrollerExt.Refresh(game, gameView, this);

        protected override void OnPostInitialize() => LootBoxChanceScrollerExt.OnPostInitialize(game, gameView, this);

        public override EnhancedGridCell GetCellPrefab(int dataIndex) => LootBoxChanceScrollerExt.GetCellPrefab(game, gameView, this, dataIndex);

        public override int GetCellCount(EnhancedGrid grid) => LootBoxChanceScrollerExt.GetCellCount(game, gameView, this, grid);

        public override void UpdateCell(EnhancedGrid grid, IEnhancedGridCell cell, int dataIndex, int repeatIndex, CellLayout cellLayout, GroupLayout groupLayout) => LootBoxChanceScrollerExt.UpdateCell(game, gameView, this, grid, cell, dataIndex, repeatIndex, cellLayout, groupLayout);
    }
}
