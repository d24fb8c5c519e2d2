/*
 * Sets up a gems-priced garden offer from a garden template, the value 1, a house template and a
 * localized name key.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
namespace Miraren.AdorableGarden.AI
{
    public class SkyOfferGardenM4S2AGenerator : SkyOfferGardenGenerator
    {
        public SkyOfferGardenM4S2AGenerator() : base("GardenWinterLodge03Template", 1, "GemsWinterAHouseTemplate", new StringParamLoc("Offer/Milestone/Winter/A"))
        {
        }

        public override LootChest GetOfferCost()
        {
            // 350 gems, 120 more than the B variant's 230.
            return LootChest.ChestGems(350);
        }
    }
}
