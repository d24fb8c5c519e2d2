namespace Miraren.AdorableGarden.Loot
{
    public partial class LootChest
    {
        /// <summary>
        /// One ad to watch.
        /// </summary>
        public static LootChest ChestWatchAd() => ChestWatchAd(Numeric.IdleNum.one);
    }
}
