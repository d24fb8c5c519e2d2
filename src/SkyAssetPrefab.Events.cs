namespace Miraren
{
    public partial class SkyAssetPrefab
    {
        /// <summary>
        /// A prefab in an asset bundle.
        /// </summary>
        public SkyAssetPrefab(string prefabBundleName, string prefabAssetName) : this(AssetLoadType.AssetBundle, prefabBundleName, prefabAssetName)
        {
        }
    }
}
