/*
 * Sets up a garden offer paid with a store product instead of gems, using the next garden
 * template, the value 1, an IAP house template and a name key.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
namespace Miraren.AdorableGarden.AI
{
    public class SkyOfferGardenM4S3AGenerator : SkyOfferGardenGenerator
    {
        public SkyOfferGardenM4S3AGenerator() : base("GardenWinterLodge04Template", 1, "IAPWinterAHouseTemplate", new StringParamLoc("Offer/Milestone/Winter/C"))
        {
        }

        public override LootChest GetOfferCost()
        {
            // One store template entry provides both the iOS and the Android product ids for the
            // cost.
            var iapProd = SkyStoreTemplate.GetTemplate().greenhouse_6;
            return LootChest.ChestIAPProduct(iapProd.idIos, iapProd.idAndroid);
        }
    }
}
