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
    }
}
