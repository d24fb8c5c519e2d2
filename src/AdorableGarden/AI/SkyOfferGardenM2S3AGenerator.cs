/*
 * Sets up a garden offer paid with a store product instead of gems, using the next garden
 * template, the value 1, an IAP house template and a name key.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
namespace Miraren.AdorableGarden.AI
{
    public class SkyOfferGardenM2S3AGenerator : SkyOfferGardenGenerator
    {
        public SkyOfferGardenM2S3AGenerator() : base("GardenCity04Template", 1, "IAPCityAHouseTemplate", new StringParamLoc("Offer/Milestone/City/C"))
        {
        }

        public override LootChest GetOfferCost()
        {
            // The local holds the whole store entry, not only the iOS id, and that entry supplies
            // both the iOS and the Android product ids.
            var iapProdIOS = SkyStoreTemplate.GetTemplate().greenhouse_4;
            return LootChest.ChestIAPProduct(iapProdIOS.idIos, iapProdIOS.idAndroid);
        }
    }
}
