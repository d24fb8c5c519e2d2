using System;
using Miraren.AdorableGarden.Loot;
using UnityEngine;

namespace Miraren.SkyStore
{
    public enum SkySpecialOfferType
    {
        Unknown,
        None = Unknown,
        Permanent,
        Paygo,
        VoucherBook,
        Lootbox,
        Decoration,
        Daily,
        Profile_Cate_Deals,
        Undefined,
        Majestic,
        LiveEvents,
        house = Decoration,
        RaceEventCandyPop = Lootbox
    }

    /// <summary>
    /// How an offer is paid for.
    /// </summary>
    public enum PurchaseType
    {
        AdmobIap = 2,
        Gems = 3,
        WatchAds = 6
    }

    public partial class SkySpecialOffer
    {
        public string id;
        public StringParamLoc name;
        public LootChest cost;
        public LootChest altCost;
        public LootChest[] buy;
        public int maxPurchaseCount;
        public int boughtCount;
        public SkyAssetSprite icon;
        public Color bgColor;

        /// <summary>
        /// An offer of the items in buy for cost, sold at most maxPurchaseCount times. The description
        /// and the value multiplier are shown by the offer's prefab art.
        /// </summary>
        public static SkySpecialOffer Create_v1(string id, StringParamLoc name, StringParamLoc desc, float valueMul, int maxPurchaseCount, LootChest cost, LootChest[] buy)
        {
            return new SkySpecialOffer { id = id, name = name, maxPurchaseCount = maxPurchaseCount, cost = cost, buy = buy };
        }

        /// <summary>
        /// A daily offer of one chest for cost, shown with its icon on a bgColor card.
        /// </summary>
        public static SkySpecialOffer Create_v1(string id, float valueMul, int maxPurchaseCount, LootChest cost, SkyAssetSprite icon, Color bgColor, LootChest buy)
        {
            return new SkySpecialOffer { id = id, maxPurchaseCount = maxPurchaseCount, cost = cost, icon = icon, bgColor = bgColor, buy = new[] { buy } };
        }
    }

    /// <summary>
    /// A set of offers sold together under one id.
    /// </summary>
    public class SkySpecialOfferSetBase
    {
        public string id;
        public StringParamLoc name;
        public SkySpecialOffer[] offers;
        public SkyAssetPrefab storePrefab;

        public SkySpecialOfferSetBase()
        {
        }

        public SkySpecialOfferSetBase(string id, StringParamLoc name, SkySpecialOffer[] offers, SkyAssetPrefab storePrefab = null, int version = 1)
        {
            this.id = id;
            this.name = name;
            this.offers = offers;
            this.storePrefab = storePrefab;
        }

        /// <summary>
        /// True while some offer is not yet bought up to its limit.
        /// </summary>
        public bool IsHasPurchasableOffer()
        {
            return offers != null && Array.Exists(offers, offer => offer != null && offer.boughtCount < offer.maxPurchaseCount);
        }

        /// <summary>
        /// The first offer paid for with this store product (either platform's id), or null.
        /// </summary>
        public SkySpecialOffer FindOfferByIAPProductId(string productId)
        {
            return offers == null ? null : Array.Find(offers, offer => offer?.cost != null
                && (offer.cost.prop1 == productId || offer.cost.prop2 == productId));
        }

        /// <summary>
        /// The first offer with this id, or null.
        /// </summary>
        public SkySpecialOffer FindOfferById(string offerId)
        {
            return offers == null ? null : Array.Find(offers, offer => offer?.id == offerId);
        }
    }

    /// <summary>
    /// An offer set sold for a limited time, from start to end.
    /// </summary>
    public class SkySpecialOfferSet : SkySpecialOfferSetBase
    {
        public DateTimeOffset start;
        public DateTimeOffset end;

        public SkySpecialOfferSet(string id, StringParamLoc name, DateTimeOffset startAt, DateTimeOffset expireAt, SkySpecialOffer[] offers, SkyAssetPrefab storePrefab = null, int version = 1)
            : base(id, name, offers, storePrefab, version)
        {
            start = startAt;
            end = expireAt;
        }

        public bool IsExpired()
        {
            return ServerTimeSubManager.serverTimeUtc >= end;
        }
    }
}
