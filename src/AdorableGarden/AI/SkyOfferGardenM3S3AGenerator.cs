/*
 * Sets up a garden offer paid with a store product rather than gems, using the next garden
 * template, the value 1, an IAP house template and a name key.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
namespace Miraren.AdorableGarden.AI
{
    public class SkyOfferGardenM3S3AGenerator : SkyOfferGardenGenerator
    {
        public SkyOfferGardenM3S3AGenerator() : base("GardenHawaii04Template", 1, "IAPHawaiiAHouseTemplate", new StringParamLoc("Offer/Milestone/Hawaii/C"))
        {
        }

        public override LootChest GetOfferCost()
        {
            // A single store template entry provides both the iOS and the Android product ids for
            // the cost.
            var iapProd = SkyStoreTemplate.GetTemplate().greenhouse_5;
            return LootChest.ChestIAPProduct(iapProd.idIos, iapProd.idAndroid);
        }
    }
}
