namespace Miraren
{
    /// <summary>
    /// Names a prefab by its load type, bundle path and prefab name.
    /// </summary>
    public class SkyAssetPrefab
    {
        public AssetLoadType loadType;
        public string bundleName;
        public string prefabName;

        public SkyAssetPrefab(AssetLoadType loadType, string bundleName, string prefabName)
        {
            this.loadType = loadType;
            this.bundleName = bundleName;
            this.prefabName = prefabName;
        }

        public SkyAssetPrefab(AssetLoadType loadType, string[] bundleAndName) : this(loadType, bundleAndName[0], bundleAndName[1])
        {
        }
    }
}
