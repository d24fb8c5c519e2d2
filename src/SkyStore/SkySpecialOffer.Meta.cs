using Miraren.AdorableGarden.Loot;
using UnityEngine;

namespace Miraren.SkyStore
{
    /// <summary>
    /// The garden store's offers with an icon and several chests, and the value multiplier the
    /// offer card shows as its discount.
    /// </summary>
    public partial class SkySpecialOffer
    {
        /// <summary>
        /// How many times its price the offer is worth (2 = twice the value).
        /// </summary>
        public float valueMul;

        /// <summary>
        /// An offer of the chests in buy for cost, shown with its icon on a bgColor card.
        /// </summary>
        public static SkySpecialOffer Create_v1(string id, float valueMul, int maxPurchaseCount, LootChest cost, SkyAssetSprite icon, Color bgColor, LootChest[] buy)
        {
            return new SkySpecialOffer { id = id, valueMul = valueMul, maxPurchaseCount = maxPurchaseCount, cost = cost, icon = icon, bgColor = bgColor, buy = buy };
        }

        /// <summary>
        /// An offer of the chests in buy for cost, or for altCost instead (a token the player holds).
        /// </summary>
        public static SkySpecialOffer Create_v1(string id, float valueMul, int maxPurchaseCount, LootChest cost, LootChest altCost, SkyAssetSprite icon, Color bgColor, LootChest[] buy)
        {
            SkySpecialOffer offer = Create_v1(id, valueMul, maxPurchaseCount, cost, icon, bgColor, buy);
            offer.altCost = altCost;
            return offer;
        }

        /// <summary>
        /// An offer of the chests in buy for cost, shown with its icon on the default card colour.
        /// </summary>
        public static SkySpecialOffer Create_v1(string id, float valueMul, int maxPurchaseCount, LootChest cost, SkyAssetSprite icon, params LootChest[] buy)
        {
            return Create_v1(id, valueMul, maxPurchaseCount, cost, icon, Color.white, buy);
        }

        /// <summary>
        /// A named offer of the chests in buy for cost, shown with its icon.
        /// </summary>
        public static SkySpecialOffer Create_v1(string id, StringParamLoc name, float valueMul, int maxPurchaseCount, LootChest cost, SkyAssetSprite icon, LootChest[] buy)
        {
            SkySpecialOffer offer = Create_v1(id, valueMul, maxPurchaseCount, cost, icon, Color.white, buy);
            offer.name = name;
            return offer;
        }

        /// <summary>
        /// The value multiplier as a whole number, rounded; the card shows it times 100 as a percent.
        /// </summary>
        public int GetDiscountValue()
        {
            return Mathf.RoundToInt(valueMul);
        }
    }
}
