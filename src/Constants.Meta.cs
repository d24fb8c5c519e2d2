namespace Miraren
{
    public static partial class Constants
    {
        /// <summary>
        /// The bundle of the limited-time offers' popups, icons and store art.
        /// </summary>
        public const string StoreOfferPopup_Prefabs_Path = "meta/store/offers/limitedtime/prefabs";
    }
}
