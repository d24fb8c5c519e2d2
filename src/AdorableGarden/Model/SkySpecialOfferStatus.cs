namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// The window of a running limited-time offer, in unix seconds.
    /// </summary>
    public class SkySpecialOfferStatus
    {
        public string offerId;
        public long startAt;
        public long expireAt;
    }
}
