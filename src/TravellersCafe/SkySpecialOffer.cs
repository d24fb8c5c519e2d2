using System;
using System.Collections.Generic;
using LootData;

namespace Miraren.TravellersCafe
{
    /// <summary>
    /// Where an offer set is sold: a popup, the permanent or seasonal store shelves, an event's shop ...
    /// </summary>
    public enum SkySpecialOfferType
    {
        Event,
        IAP,
        Info,
        Permanent,
        PERMANENT,
        Permanent_Set,
        PopUpOffer,
        SEASON,
        Seasonal_Set,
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
        public Chest[] buy;
        public int boughtCount;
        public int maxPurchaseCount;
        public SkyAssetPrefab offerPrefab;
        /// <summary>
        /// How much more the offer gives than its price (shown as "x12").
        /// </summary>
        public float value;
    }

    /// <summary>
    /// A line of offers shown side by side; empty places (null) are left out.
    /// </summary>
    public class SkySpecialOfferRow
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
    }

    public class SkySpecialOfferSet : SkySpecialOfferSetBase
    {
        /// <summary>
        /// Up to three rows (null rows are left out); sortOrder orders sets within a shelf.
        /// </summary>
        public SkySpecialOfferSet(string id, StringParamLoc name, DateTimeOffset start, DateTimeOffset end, SkySpecialOfferRow row, SkySpecialOfferRow row2 = null, SkySpecialOfferRow row3 = null, int sortOrder = 0)
        {
            this.id = id;
            this.name = name;
            this.start = start;
            this.end = end;
            offerRows = Array.FindAll(new[] { row, row2, row3 }, r => r != null);
        }
    }
}
