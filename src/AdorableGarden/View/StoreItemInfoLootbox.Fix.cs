using I2.Loc;
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.Util;

namespace Miraren.AdorableGarden.View
{
    public partial class StoreItemInfoLootbox
    {
        /// <summary>
        /// Shows a loot box that is not sold as a store offer (e.g. the challenge gacha box): its name
        /// and roll count from its template. A box with no template keeps the texts as they were.
        /// </summary>
        public void Initialize(BaseGame game, BaseGameView gameView, LootChest lootBox)
        {
            this.game = game;
            this.gameView = gameView;
            var lootboxTemplate = LootboxTemplate.GetLootboxTemplateById(lootBox?.dropType);
            if (lootboxTemplate == null)
            {
                return;
            }
            boxNameText?.SetText(lootboxTemplate.name, true);
            itemCountText?.SetText(new StringParamLoc(ScriptLocalization.LootBox.ItemCount, lootboxTemplate.numLootRolls), true);
        }
    }
}
