namespace Miraren.SkyStore
{
    public enum SkySpecialOfferType
    {
        Unknown,
        Permanent,
        Paygo,
        VoucherBook,
        Lootbox
    }

    public class SkySpecialOffer
    {
        public string id;
    }

    /// <summary>
    /// A set of offers sold together under one id.
    /// </summary>
    public class SkySpecialOfferSetBase
    {
        public string id;
        public SkySpecialOffer[] offers;

        /// <summary>
        /// The first offer with this id, or null.
        /// </summary>
        public SkySpecialOffer FindOfferById(string offerId)
        {
            return offers == null ? null : System.Array.Find(offers, offer => offer?.id == offerId);
        }
    }

    public class SkySpecialOfferSet : SkySpecialOfferSetBase
    {
    }
}
