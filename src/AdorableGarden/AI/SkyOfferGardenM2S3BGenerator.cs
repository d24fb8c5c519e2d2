/*
 * Sets up the second variant of the same garden template, passing 2 where the A variant passes 1,
 * priced as a store product.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
namespace Miraren.AdorableGarden.AI
{
    public class SkyOfferGardenM2S3BGenerator : SkyOfferGardenGenerator
    {
        public SkyOfferGardenM2S3BGenerator() : base("GardenCity04Template", 2, "IAPCityBHouseTemplate", new StringParamLoc("Offer/Milestone/City/D"))
        {
        }

        public override LootChest GetOfferCost()
        {
            // This reads a different store entry from the A variant, so changing one entry leaves
            // the other variant's price as it is.
            var iapProdIOS = SkyStoreTemplate.GetTemplate().greenhouse_10;
            return LootChest.ChestIAPProduct(iapProdIOS.idIos, iapProdIOS.idAndroid);
        }
    }
}
