using Miraren.AdorableGarden.Loot;

namespace Miraren.SkyStore
{
    /// <summary>
    /// One step of the endless offer chain: what it gives (buy) and what it costs (null when free).
    /// </summary>
    public class SkyEndlessOffer
    {
        public int index;
        public LootChest cost;
        public LootChest buy;

        public static SkyEndlessOffer Create(int index, LootChest cost, LootChest buy)
        {
            return new SkyEndlessOffer { index = index, cost = cost, buy = buy };
        }
    }
}
