using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Loot;

namespace Miraren.AdorableGarden.Model
{
    public partial class MergeItem
    {
        public bool IsItemDeletable() => MergeHouseAISubControllerExt.IsItemDeletable(this);

        public LootChest GetSellItemLoot() => MergeHouseAISubControllerExt.GetSellItemLoot(this);

        public LootChest GetConsumableItemLoot() => MergeHouseAISubControllerExt.GetConsumableItemLoot(this);

        public int GetItemEvolveCost(BaseGame game) => MergeHouseAISubControllerExt.GetItemEvolveCost(game, this);
    }

    public partial class MergeGenItem
    {
        public bool IsGenOnCd(BaseGame game) => MergeHouseAISubControllerExt.IsGenOnCd(game, this);

        public bool IsCanGenResetWithAds(HouseGame game, MergeBoard board) => MergeHouseAISubControllerExt.IsCanGenResetWithAds(game, this, board);

        public int GetGenResetCost() => MergeHouseAISubControllerExt.GetGenResetCost(this);
    }
}
