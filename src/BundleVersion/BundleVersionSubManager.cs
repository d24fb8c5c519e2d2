using Miraren.AssetBundle;
using UnityEngine;

namespace Miraren.BundleVersion
{
    /// <summary>
    /// The server's answer to the app's version check.
    /// </summary>
    public class BundleVersionCheckResult
    {
        public enum State
        {
            UpToDate,
            NeedForceUpdate
        }

        public State state;
    }

    /// <summary>
    /// The versions of the app build and of its content bundles.
    /// </summary>
    public partial class BundleVersionSubManager : MonoBehaviour
    {
        /// <summary>
        /// The answer of the last version check; null until one has been answered.
        /// </summary>
        public static BundleVersionCheckResult lastCheckResult;

        public static bool isChinaBuild;

        public static BundleVersionCheckResult.State? GetBundleVersionCheckState()
        {
            return lastCheckResult?.state;
        }

        public static bool IsChinaBuild()
        {
            return isChinaBuild;
        }

        /// <summary>
        /// The content bundles' version, from the manifest; empty until it is read.
        /// </summary>
        public string GetBundleVersion()
        {
            return GetComponent<SkyAssetBundleDownloadSubManager>()?.manifest?.version ?? "";
        }
    }
}
