namespace Miraren.AdorableGarden.Template
{
    /// <summary>
    /// A house sold in the store: the icon and store art of its offer.
    /// </summary>
    public class PremiumHouseTemplate : HouseTemplate
    {
        public SkyAssetPrefab iconPrefab;
        public SkyAssetPrefab storeOfferPrefab;
    }
}
