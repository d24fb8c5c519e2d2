/*
 * Sets up the second variant of the same garden template, passing 2 where the A variant passes 1,
 * with its own house template and name key.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
namespace Miraren.AdorableGarden.AI
{
    public class SkyOfferGardenM3S2BGenerator : SkyOfferGardenGenerator
    {
        public SkyOfferGardenM3S2BGenerator() : base("GardenHawaii03Template", 2, "GemsHawaiiBHouseTemplate", new StringParamLoc("Offer/Milestone/Hawaii/B"))
        {
        }

        public override LootChest GetOfferCost()
        {
            // 250 gems, 20 more than the A variant.
            return LootChest.ChestGems(250);
        }
    }
}
