namespace Miraren.CrossPromo
{
    public partial class CrossPromoAppDef
    {
        /// <summary>
        /// The posters a cross-promo ad for this app picks from.
        /// </summary>
        public SkyAssetSprite[] appPosters;

        /// <summary>
        /// The store link the ad's install button opens.
        /// </summary>
        public string appUrlAdView;

        /// <summary>
        /// The def made for this app id; null when there is none.
        /// </summary>
        public static CrossPromoAppDef GetById(string appId)
        {
            return all.Find(def => def.appId == appId);
        }
    }
}
