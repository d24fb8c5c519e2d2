using Miraren.Ads;
using Miraren.Numeric;
using Miraren.Account;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;
using UnityEngine;
using Miraren.Analytics;

namespace Miraren.TravellersCafe.AI
{
    public static class SettingsAISubControllerExtension
    {
        #region

        /// <summary>
        /// Does nothing when the value is unchanged, so analytics and ads are notified only on a
        /// real change.
        /// </summary>
        public static void SetIsCCPAOptOut(SettingsAISubController subController, GameLogicContext context, bool isOptOut)
        {
            var settingsMgr = GetSettingsManager();
            if(settingsMgr?.isCCPAOptOut == isOptOut) return; // same value

            if(settingsMgr != null) settingsMgr.isCCPAOptOut = isOptOut; // player data may not be loaded yet
            // The setting is stored first, then analytics is notified, then ads, both with the new
            // value.
            SkyAnalytics.OnCCPAOptOutChanged(isOptOut);
            MetaManager.instance.GetSubManager<SkyAdsSubManager>().OnCCPAOptOutChanged(isOptOut);
        }

        #endregion

        #region Utils

        private static SettingsManager GetSettingsManager()
        {
            var playerDataSubManager = MetaManager.instance.GetSubManager<PlayerDataSubManager>();
            // Returns null if player data or its managers are not loaded yet; SetIsCCPAOptOut then
            // only notifies analytics and ads.
            return playerDataSubManager.GetDbPlayerData()?.playerDataManager?.settingsManager;
        }
        #endregion
    }
}
