using System;
using System.Collections.Generic;

namespace Miraren.TravellersCafe
{
    public partial class SkySpecialOfferRow
    {
        /// <summary>
        /// The row's own look in the store; null uses the store's generic row.
        /// </summary>
        public SkyAssetPrefab prefab;

        public SkySpecialOfferRow(List<SkySpecialOffer> offers, SkyAssetPrefab prefab) : this(offers.ToArray())
        {
            this.prefab = prefab;
        }

        /// <summary>
        /// Where the offer with that id stands in the row, -1 when it is not in it.
        /// </summary>
        public int FindOfferIndexById(string offerId)
        {
            return Array.FindIndex(offers, offer => offer.id == offerId);
        }
    }
}
