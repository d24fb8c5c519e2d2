namespace Miraren.Ads
{
    public partial class SkyAdsSubManager
    {
        /// <summary>
        /// Where the banner is: waiting to be set up, loaded (hidden), on screen, or destroyed for
        /// good.
        /// </summary>
        public enum BannerAdStatus
        {
            PreLoaded,
            Loaded,
            Shown,
            Destroyed,
        }

        BannerAdStatus bannerAdStatus = BannerAdStatus.PreLoaded;

        /// <summary>
        /// True when one of the workers has an ad ready to show.
        /// </summary>
        public bool IsReady()
        {
            foreach (SkyAdsSubWorker worker in subWorkers)
            {
                if (worker.IsAdReady())
                {
                    return true;
                }
            }
            return false;
        }

        public BannerAdStatus GetBannerAdStatus() => bannerAdStatus;

        /// <summary>
        /// Sets the banner up; it loads hidden.
        /// </summary>
        public void InitBannerAd()
        {
            if (bannerAdStatus == BannerAdStatus.PreLoaded)
            {
                SkyDebug.Log("[SkyAdsSubManager] Banner loaded");
                bannerAdStatus = BannerAdStatus.Loaded;
            }
        }

        public void ShowBannerAd()
        {
            if (bannerAdStatus == BannerAdStatus.Loaded)
            {
                bannerAdStatus = BannerAdStatus.Shown;
            }
        }

        public void HideBannerAd()
        {
            if (bannerAdStatus == BannerAdStatus.Shown)
            {
                bannerAdStatus = BannerAdStatus.Loaded;
            }
        }

        /// <summary>
        /// Removes the banner for the rest of the session.
        /// </summary>
        public void DestroyBannerAd()
        {
            SkyDebug.Log("[SkyAdsSubManager] Banner destroyed");
            bannerAdStatus = BannerAdStatus.Destroyed;
        }
    }
}
