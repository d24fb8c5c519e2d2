/*
 * Sets up the second variant of the same garden template, passing 2 where the A variant passes 1,
 * with its own house template and name key.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
namespace Miraren.AdorableGarden.AI
{
    public class SkyOfferGardenM4S2BGenerator : SkyOfferGardenGenerator
    {
        public SkyOfferGardenM4S2BGenerator() : base("GardenWinterLodge03Template", 2, "GemsWinterBHouseTemplate", new StringParamLoc("Offer/Milestone/Winter/B"))
        {
        }

        public override LootChest GetOfferCost()
        {
            // 230 gems, 120 below the A variant's 350.
            return LootChest.ChestGems(230);
        }
    }
}
