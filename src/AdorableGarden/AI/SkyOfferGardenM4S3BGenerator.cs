/*
 * Sets up the second variant of the same garden template, passing 2 where the A variant passes 1,
 * priced as a store product.
 */
using Miraren.AdorableGarden.Loot;
using Miraren.AdorableGarden.Template;
using Miraren.SkyStore;
namespace Miraren.AdorableGarden.AI
{
    public class SkyOfferGardenM4S3BGenerator : SkyOfferGardenGenerator
    {
        public SkyOfferGardenM4S3BGenerator() : base("GardenWinterLodge04Template", 2, "IAPWinterBHouseTemplate", new StringParamLoc("Offer/Milestone/Winter/D"))
        {
        }

        public override LootChest GetOfferCost()
        {
            // This reads a different store entry from the A variant, so the two prices can be
            // changed independently.
            var iapProd = SkyStoreTemplate.GetTemplate().greenhouse_7;
            return LootChest.ChestIAPProduct(iapProd.idIos, iapProd.idAndroid);
        }
    }
}
