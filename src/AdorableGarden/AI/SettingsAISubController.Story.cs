using Miraren.Ads;

namespace Miraren.AdorableGarden.AI
{
    public partial class SettingsAISubController
    {
        /// <summary>
        /// Stores the CCPA opt-out in the garden's settings, then tells analytics and ads the new
        /// value; the same value again changes nothing.
        /// </summary>
        public void SetIsCCPAOptOut(bool isOptOut)
        {
            var settingsManager = context.Game.settingsManager;
            if (settingsManager.isCCPAOptOut == isOptOut)
            {
                return;
            }
            settingsManager.isCCPAOptOut = isOptOut;
            SkyAnalytics.OnCCPAOptOutChanged(isOptOut);
            MetaManager.instance.GetSubManager<SkyAdsSubManager>().OnCCPAOptOutChanged(isOptOut);
        }
    }
}
