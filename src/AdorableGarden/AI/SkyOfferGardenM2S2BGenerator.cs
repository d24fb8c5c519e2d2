/*
 * Sets up the second variant of the same garden template, passing 2 where the A variant passes 1,
 * with its own house template and name key.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
namespace Miraren.AdorableGarden.AI
{
    public class SkyOfferGardenM2S2BGenerator : SkyOfferGardenGenerator
    {
        public SkyOfferGardenM2S2BGenerator() : base("GardenCity03Template", 2, "GemsCityBHouseTemplate", new StringParamLoc("Offer/Milestone/City/B"))
        {
        }

        public override LootChest GetOfferCost()
        {
            // Flat 420 gems, matching the A variant.
            return LootChest.ChestGems(420);
        }
    }
}
