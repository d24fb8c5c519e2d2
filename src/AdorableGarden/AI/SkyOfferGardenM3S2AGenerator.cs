/*
 * Sets up a gems-priced garden offer from a garden template, the value 1, a house template and a
 * localized name key.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
namespace Miraren.AdorableGarden.AI
{
    public class SkyOfferGardenM3S2AGenerator : SkyOfferGardenGenerator
    {
        public SkyOfferGardenM3S2AGenerator() : base("GardenHawaii03Template", 1, "GemsHawaiiAHouseTemplate", new StringParamLoc("Offer/Milestone/Hawaii/A"))
        {
        }

        public override LootChest GetOfferCost()
        {
            // 230 gems, 20 below the B variant's 250.
            return LootChest.ChestGems(230);
        }
    }
}
