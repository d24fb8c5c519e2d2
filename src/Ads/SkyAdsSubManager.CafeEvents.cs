namespace Miraren.Ads
{
    public partial class SkyAdsSubManager
    {
        /// <summary>
        /// Set when the player opted out of the sale of their data (CCPA); the ad workers serve such a
        /// player no personalised ads.
        /// </summary>
        public bool isCCPAOptOut;

        public void OnCCPAOptOutChanged(bool isOptOut)
        {
            isCCPAOptOut = isOptOut;
            SkyDebug.Log($"[SkyAdsSubManager].OnCCPAOptOutChanged isOptOut: {isOptOut}");
        }
    }
}
