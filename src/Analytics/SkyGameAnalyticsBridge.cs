using System.Collections.Generic;

namespace Miraren.Analytics
{
    /// <summary>
    /// GameAnalytics remote configs, reached through this wrapper. With no server nothing arrives, so the
    /// configs are not ready and every key reads its default until remoteConfigs is filled.
    /// </summary>
    public static class SkyGameAnalyticsBridge
    {
        public static Dictionary<string, string> remoteConfigs;

        public static bool IsRemoteConfigsReady()
        {
            return remoteConfigs != null;
        }

        public static int GetConfigInt(string key, int defaultValue)
        {
            return remoteConfigs != null && remoteConfigs.TryGetValue(key, out string value) && int.TryParse(value, out int result) ? result : defaultValue;
        }
    }
}
