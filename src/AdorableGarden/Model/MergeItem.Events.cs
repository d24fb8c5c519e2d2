/*
 * Gives MergeItem and MergeGenItem instance-style calls for sell and consume loot, evolve cost,
 * deletability, generator cooldown and generator reset checks. Each call passes the item itself,
 * plus the game or board where needed, to the static helpers in MergeHouseAISubControllerExt.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Loot;

namespace Miraren.AdorableGarden.Model
{
    public partial class MergeItem
    {
        public LootChest GetSellItemLoot() => MergeHouseAISubControllerExt.GetSellItemLoot(this);

        public LootChest GetConsumableItemLoot() => MergeHouseAISubControllerExt.GetConsumableItemLoot(this);

        public int GetItemEvolveCost(BaseGame game) => MergeHouseAISubControllerExt.GetItemEvolveCost(game, this);
    }

    public static class MergeItemExtensions
    {
        /// <summary>
        /// An extension, as the context buttons call it on the selection, which is null when nothing is selected.
        /// </summary>
        public static bool IsItemDeletable(this MergeItem item) => MergeHouseAISubControllerExt.IsItemDeletable(item);
    }

    public partial class MergeGenItem
    {
        public bool IsGenOnCd(BaseGame game) => MergeHouseAISubControllerExt.IsGenOnCd(game, this);

        public bool IsCanGenResetWithAds(HouseGame game, MergeBoard board) => MergeHouseAISubControllerExt.IsCanGenResetWithAds(game, this, board);

        public int GetGenResetCost() => MergeHouseAISubControllerExt.GetGenResetCost(this);
    }
}
