using UnityEngine;

namespace Miraren
{
    /// <summary>
    /// A prefab named by how it loads, its asset bundle and asset name.
    /// </summary>
    public partial class SkyAssetPrefab
    {
        public AssetLoadType loadType;
        public string prefabBundleName;
        public string prefabAssetName;

        public SkyAssetPrefab(AssetLoadType loadType, string prefabBundleName, string prefabAssetName)
        {
            this.loadType = loadType;
            this.prefabBundleName = prefabBundleName;
            this.prefabAssetName = prefabAssetName;
        }

        public SkyAssetPrefab(AssetLoadType loadType, string[] bundleAndName) : this(loadType, bundleAndName[0], bundleAndName[1])
        {
        }

        public bool IsSet() => !string.IsNullOrEmpty(prefabBundleName) && !string.IsNullOrEmpty(prefabAssetName);

        /// <summary>
        /// The art is not part of the logic layer, so the instance is a blank object named after the asset,
        /// carrying the component T.
        /// </summary>
        public GameObject Instantiate()
        {
            return new GameObject(prefabAssetName);
        }

        public T Instantiate<T>() where T : Component
        {
            return new GameObject(prefabAssetName).AddComponent<T>();
        }
    }
}
