using Miraren.Analytics;
using Miraren.Util.Config;

namespace Miraren
{
    public static partial class ConfigUtil
    {
        /// <summary>
        /// True once the remote configs have arrived.
        /// </summary>
        public static bool IsReady() => SkyGameAnalyticsBridge.IsRemoteConfigsReady();

        public static bool IsRetention1_BigLvls() => ConfigUtilExt.IsRetention1_BigLvls();
    }
}
