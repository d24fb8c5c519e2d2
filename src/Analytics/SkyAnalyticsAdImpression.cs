namespace Miraren.Analytics
{
    /// <summary>
    /// One ad impression as the ad SDK reports it: revenue in USD, where it came from and why it was shown.
    /// </summary>
    public class SkyAnalyticsAdImpression
    {
        public string guid;
        public double revenue;
        public string platform;
        public string network;
        public string adunit;
        public string placement;
        public string adType;
        public string adViewContext;
    }
}
