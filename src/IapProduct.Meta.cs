using Miraren.AdorableGarden.Loot;

namespace Miraren
{
    /// <summary>
    /// The garden's product data: the ids of the product's second listing in each store, its
    /// price in US dollars and the loot it gives.
    /// </summary>
    public partial class IapProduct
    {
        public string idIosA;
        public string idAndroidA;
        public double price;
        public LootChest[] loots;
    }
}
