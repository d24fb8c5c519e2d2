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
        /// The revenue the networks report for the rewarded video they have loaded: the best of the
        /// workers with an ad ready, 0 when none reports one.
        /// </summary>
        public double GetLoadedRewardedVideoRevenue()
        {
            double revenue = 0;
            foreach (SkyAdsSubWorker worker in subWorkers)
            {
                if (worker.IsAdReady() && worker.loadedAdRevenue > revenue)
                {
                    revenue = worker.loadedAdRevenue;
                }
            }
            return revenue;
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
