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
        /// <summary>
        /// The component the prefab carries, added to its blank instance; none when unset.
        /// </summary>
        public System.Type component;
        /// <summary>
        /// Further components the prefab carries beside component (a timer bubble's fill bar and timer).
        /// </summary>
        public System.Type[] components = new System.Type[0];
        /// <summary>
        /// The components of a prefab that the code names inline, by its asset name (an unlock effect's follower).
        /// </summary>
        public static readonly System.Collections.Generic.Dictionary<string, System.Type[]> componentsByAsset = new System.Collections.Generic.Dictionary<string, System.Type[]>();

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
        /// carrying the component T, and the named parts (ObjectData) a prefab holds for the code that fills it.
        /// </summary>
        public GameObject Instantiate()
        {
            GameObject instance = new GameObject(prefabAssetName, typeof(ObjectData));
            if (component != null)
                instance.AddComponent(component);
            foreach (System.Type type in componentsByAsset.TryGetValue(prefabAssetName, out System.Type[] named) ? named : components)
                instance.AddComponent(type);
            return instance;
        }

        /// <summary>
        /// A blank instance carrying the further components (or those listed by its asset name), then T (a unit
        /// view and its ctrls); a UI prefab that lists RectTransform is made with one (a store cell).
        /// </summary>
        public T Instantiate<T>() where T : Component
        {
            GameObject instance = new GameObject(prefabAssetName, componentsByAsset.TryGetValue(prefabAssetName, out System.Type[] named) ? named : components);
            return instance.GetComponent<T>() ?? instance.AddComponent<T>();
        }
    }
}
