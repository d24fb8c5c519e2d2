namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The house's store state: the challenge gacha and the decor series offer.
    /// </summary>
    public partial class StoreManager
    {
        public ChallengeHStoreData challengeHStoreData = new ChallengeHStoreData();
        public DecorSeriesOfferData decorSeriesOfferData = new DecorSeriesOfferData();
    }
}
