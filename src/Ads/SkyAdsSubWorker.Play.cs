namespace Miraren.Ads
{
    public abstract partial class SkyAdsSubWorker
    {
        /// <summary>
        /// The revenue the network reports for the ad this worker has loaded (0 while it reports none).
        /// </summary>
        public double loadedAdRevenue;
    }
}
