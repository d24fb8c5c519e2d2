using Miraren.Analytics;

namespace Miraren
{
    public partial class SkyAnalyticsSubManager
    {
        /// <summary>
        /// Hands an opened deep link to Adjust, which attributes it.
        /// </summary>
        public static void OnDeepLinkReceived(string deepLink)
        {
            foreach (SkyAdjustMMPProvider mmp in GetProviders<SkyAdjustMMPProvider>())
            {
                mmp.OnDeepLink(deepLink);
            }
        }
    }
}
