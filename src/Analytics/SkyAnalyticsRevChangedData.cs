namespace Miraren.Analytics
{
    /// <summary>
    /// Lifetime revenue before and after one change: RV, banner and IAP, plus the RV earned in the first 24 hours.
    /// </summary>
    public class SkyAnalyticsRevChangedData
    {
        public double oldRvValue;
        public double newRvValue;
        public double rvValue24Hrs;
        public double oldBannerValue;
        public double newBannerValue;
        public double oldIAPValue;
        public double newIAPValue;

        public SkyAnalyticsRevChangedData()
        {
        }

        public SkyAnalyticsRevChangedData(double oldRvValue, double newRvValue, double rvValue24Hrs, double oldBannerValue, double newBannerValue, double oldIAPValue, double newIAPValue)
        {
            this.oldRvValue = oldRvValue;
            this.newRvValue = newRvValue;
            this.rvValue24Hrs = rvValue24Hrs;
            this.oldBannerValue = oldBannerValue;
            this.newBannerValue = newBannerValue;
            this.oldIAPValue = oldIAPValue;
            this.newIAPValue = newIAPValue;
        }
    }
}
