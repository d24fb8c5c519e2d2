using System;
using System.Collections.Generic;
using LootData;
using UnityEngine;

namespace Miraren.TravellersCafe
{
    /// <summary>
    /// Where an offer set is sold: the store's tabs in their order (the IAP shelves, the seasonal sets, the permanent
    /// sets, as CoreGameExtension lists them) or a popup. The callers name each tab several ways: the names are aliases of one member.
    /// </summary>
    public enum SkySpecialOfferType
    {
        IAP,
        Event,
        Permanent,
        PopUpOffer,
        SEASON = Event,
        Seasonal_Set = Event,
        Info = IAP,
        PERMANENT = Permanent,
        Permanent_Set = Permanent,
    }

    /// <summary>
    /// Whether the player has seen an offer set yet (NONE: not decided). The callers use several names for
    /// the two states.
    /// </summary>
    public enum SkySpecialOfferNewState
    {
        NONE,
        NEW,
        VIEWED,
        New = NEW,
        IsNew = NEW,
        IsUnseen = NEW,
        NotNew = VIEWED,
        IsSeen = VIEWED,
    }

    /// <summary>
    /// One thing for sale: what it costs (an IAP product, gems ...), what it gives, and how often it was and may be bought.
    /// </summary>
    public class SkySpecialOffer
    {
        public string id;
        public StringParamLoc name;
        public StringParamLoc desc;
        public Chest cost;
        /// <summary>
        /// A second way to pay (null: none).
        /// </summary>
        public Chest altCost;
        public Chest[] buy;
        /// <summary>
        /// Given instead of buy when the offer is taken for an ad (null: no ad option).
        /// </summary>
        public Chest[] buyWithAds;
        /// <summary>
        /// Seconds the offer waits between purchases, and until when (unix seconds) it waits now.
        /// </summary>
        public long cdSec;
        public long cdUntil;
        public SkyAssetSprite offerIconSprite;
        public Color bgColor = Color.white;
        public Color textColor = new Color(0f, 0f, 0f);
        public int boughtCount;
        public int maxPurchaseCount;
        public SkyAssetPrefab offerPrefab;
        /// <summary>
        /// How much more the offer gives than its price (shown as "x12").
        /// </summary>
        public float value;

        /// <summary>
        /// The multiplier shown on the offer's discount badge; 0 or less shows none.
        /// </summary>
        public float GetDiscountValue()
        {
            return value;
        }

        public SkySpecialOffer Clone()
        {
            var copy = (SkySpecialOffer)MemberwiseClone();
            copy.buy = (Chest[])buy?.Clone();
            return copy;
        }
    }

    /// <summary>
    /// A line of offers shown side by side; empty places (null) are left out.
    /// </summary>
    public partial class SkySpecialOfferRow
    {
        public SkySpecialOffer[] offers;

        public SkySpecialOfferRow(params SkySpecialOffer[] offers)
        {
            this.offers = Array.FindAll(offers, offer => offer != null);
        }

        public SkySpecialOfferRow(List<SkySpecialOffer> offers) : this(offers.ToArray())
        {
        }
    }

    /// <summary>
    /// Offers sold together under one id and name, from start to end (both 0 for an offer with no time limit).
    /// </summary>
    public class SkySpecialOfferSetBase
    {
        public string id;
        public StringParamLoc name;
        public DateTimeOffset start;
        public DateTimeOffset end;
        public SkySpecialOfferRow[] offerRows;
        public SkySpecialOfferNewState isNewState;

        public void SetIsNewState(SkySpecialOfferNewState state)
        {
            isNewState = state;
        }

        public bool IsExpired()
        {
            return end > start && ServerTimeSubManager.serverTimeUtc >= end;
        }

        IEnumerable<SkySpecialOffer> Offers()
        {
            foreach (SkySpecialOfferRow row in offerRows)
            {
                foreach (SkySpecialOffer offer in row.offers)
                {
                    yield return offer;
                }
            }
        }

        /// <summary>
        /// True while some offer is unlimited (cap 0 or less) or bought fewer times than its cap.
        /// </summary>
        public bool IsHasPurchasableOffer()
        {
            foreach (SkySpecialOffer offer in Offers())
            {
                if (offer.maxPurchaseCount <= 0 || offer.boughtCount < offer.maxPurchaseCount)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A copy whose offers (and their buy lists) can be changed without changing this set.
        /// </summary>
        public SkySpecialOfferSetBase Clone()
        {
            var clone = (SkySpecialOfferSetBase)MemberwiseClone();
            clone.offerRows = Array.ConvertAll(offerRows, row => new SkySpecialOfferRow(Array.ConvertAll(row.offers, offer => offer.Clone())));
            return clone;
        }

        public SkySpecialOffer FindOfferById(string offerId)
        {
            foreach (SkySpecialOffer offer in Offers())
            {
                if (offer.id == offerId)
                {
                    return offer;
                }
            }
            return null;
        }

        /// <summary>
        /// The first offer that gives loot of the kind (and, with isCanPurchaseOnly, can still be bought), or null.
        /// </summary>
        public SkySpecialOffer FindOfferBySpecType(SpecType specType, bool isCanPurchaseOnly)
        {
            foreach (SkySpecialOffer offer in Offers())
            {
                if (isCanPurchaseOnly && offer.maxPurchaseCount > 0 && offer.boughtCount >= offer.maxPurchaseCount)
                {
                    continue;
                }
                if (offer.buy != null && Array.Exists(offer.buy, chest => chest?.specType == specType))
                {
                    return offer;
                }
            }
            return null;
        }
    }

    public class SkySpecialOfferSet : SkySpecialOfferSetBase
    {
        /// <summary>
        /// Up to three rows (null rows are left out).
        /// </summary>
        public SkySpecialOfferSet(string id, StringParamLoc name, DateTimeOffset startAt, DateTimeOffset endAt, SkySpecialOfferRow rowData1, SkySpecialOfferRow rowData2 = null, SkySpecialOfferRow rowData3 = null, int priority = 0)
        {
            this.id = id;
            this.name = name;
            start = startAt;
            end = endAt;
            offerRows = Array.FindAll(new[] { rowData1, rowData2, rowData3 }, r => r != null);
        }

        public SkySpecialOfferSet(string offerId, StringParamLoc name, DateTimeOffset startAt, DateTimeOffset endAt, SkySpecialOfferRow rowData1) : this(offerId, name, startAt, endAt, rowData1, null)
        {
        }
    }
}
