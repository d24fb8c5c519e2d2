using UnityEngine;

namespace Miraren
{
    /// <summary>
    /// A prefab named by its asset bundle and asset name.
    /// </summary>
    public class SkyAssetPrefab
    {
        public string prefabBundleName;
        public string prefabAssetName;

        public SkyAssetPrefab(string prefabBundleName, string prefabAssetName)
        {
            this.prefabBundleName = prefabBundleName;
            this.prefabAssetName = prefabAssetName;
        }

        /// <summary>
        /// The art is not part of the logic layer, so the instance is a blank object named after the asset,
        /// carrying the component T.
        /// </summary>
        public T Instantiate<T>() where T : Component
        {
            return new GameObject(prefabAssetName).AddComponent<T>();
        }
    }
}
