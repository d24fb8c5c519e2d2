using Miraren.AdorableGarden.Loot;
using UnityEngine;

namespace Miraren.SkyStore
{
    public partial class SkySpecialOffer
    {
        /// <summary>
        /// The chance the offer's box rolls its jackpot (1 = always), as the race's featured boxes set it.
        /// </summary>
        public float jackpotChance = 1f;

        /// <summary>
        /// A featured box offer of the race: rewards for price, bought at most forceRefillCount
        /// times before the store refills it (-1: no limit), shown with displayItem.
        /// </summary>
        public static SkySpecialOffer Create_v1(string id, float jackpotChance, int forceRefillCount, LootChest price, LootChest[] rewards, SkyAssetSprite displayItem = null)
        {
            SkySpecialOffer offer = Create_v1(id, 1f, forceRefillCount, price, displayItem, Color.white, rewards);
            offer.jackpotChance = jackpotChance;
            return offer;
        }
    }
}
