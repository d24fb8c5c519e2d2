using Miraren.AdorableGarden.Loot;

namespace Miraren.AdorableGarden
{
    /// <summary>
    /// A store product as the garden's price chest: paid in money, by product id per store.
    /// </summary>
    public static class IapProductGardenExt
    {
        public static LootChest ToLootChest(this IapProduct product)
        {
            return LootChest.ChestIAPProduct(product.idIos, product.idAndroid);
        }
    }
}
