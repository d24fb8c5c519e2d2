/*
 * Sets up a garden offer priced in gems, handing the base a garden template, the value 1, a house
 * template and a localized name key.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
namespace Miraren.AdorableGarden.AI
{
    public class SkyOfferGardenM2S2AGenerator : SkyOfferGardenGenerator
    {
        public SkyOfferGardenM2S2AGenerator() : base("GardenCity03Template", 1, "GemsCityAHouseTemplate", new StringParamLoc("Offer/Milestone/City/A"))
        {
        }

        public override LootChest GetOfferCost()
        {          
            // Flat price; the B variant of this garden charges the same.
            return LootChest.ChestGems(420);
        }
    }
}
