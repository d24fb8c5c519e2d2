using System.Collections.Generic;
using UnityEngine;

namespace Miraren.AssetBundle
{
    /// <summary>
    /// A bundle loaded into memory.
    /// </summary>
    public class LoadedAssetBundle
    {
        public UnityEngine.AssetBundle assetBundle;
    }

    /// <summary>
    /// Loads asset bundles from the device's bundle folder and keeps them cached until they are released.
    /// </summary>
    public class SkyAssetBundle : MonoBehaviour
    {
        public static bool isResourceUnloadRequested;
        public static float secTillNextUnload;

        public static bool isHD;
        public static bool isSimulatorMode;

        public static string BundleRootPath { get { return Application.persistentDataPath + "/AssetBundles/"; } }

        public static string BundleRootPathStream { get { return Application.streamingAssetsPath + "/AssetBundles/"; } }

        /// <summary>
        /// The content server's bundle folder.
        /// </summary>
        public static string BackendURLFixed = Application.persistentDataPath + "/Server/AssetBundles/";

        public static bool IsHD() => isHD;

        /// <summary>
        /// Assets come straight from the project instead of bundles (in the editor).
        /// </summary>
        public static bool IsSimulatorMode() => isSimulatorMode;

        public static string BackendURLDownload() => BackendURLFixed;

        public Dictionary<string, LoadedAssetBundle> m_bundleCache = new Dictionary<string, LoadedAssetBundle>();

        void Update() => SkyAssetBundleExtension.OnUpdate(this);

        /// <summary>
        /// Returns the cached bundle or loads it; a bundle that cannot be loaded returns null and is sent back
        /// for download.
        /// </summary>
        public UnityEngine.AssetBundle LoadAssetBundle(string variantBundleName)
        {
            OnLoadRequested(variantBundleName);
            if (m_bundleCache.TryGetValue(variantBundleName, out LoadedAssetBundle loaded))
            {
                return loaded.assetBundle;
            }
            UnityEngine.AssetBundle bundle = UnityEngine.AssetBundle.LoadFromFile(BundleRootPath + variantBundleName);
            if (bundle == null)
            {
                OnLoadAssetBundleError(variantBundleName, false);
                return null;
            }
            m_bundleCache.Add(variantBundleName, new LoadedAssetBundle { assetBundle = bundle });
            return bundle;
        }

        public void OnLoadRequested(string variantBundleName) => SkyAssetBundleExtension.OnLoadRequested(this, variantBundleName);

        /// <summary>
        /// Releases a bundle; it is unloaded a few frames later unless loaded again.
        /// </summary>
        public void OnUnloadRequested(string variantBundleName) => SkyAssetBundleExtension.OnUnloadRequested(this, variantBundleName);

        public void OnLoadAssetBundleError(string variantBundleName, bool isIgnoreError) => SkyAssetBundleExtension.OnLoadAssetBundleError(this, variantBundleName, isIgnoreError);
    }
}
