namespace Miraren
{
    /// <summary>
    /// Names an asset inside a bundle. The build has no bundles, so a load gives a blank
    /// placeholder object named after the asset.
    /// </summary>
    public class AssetData
    {
        public string bundleName;
        public string assetName;

        public AssetData(string bundleName, string assetName, string atlasName = null)
        {
            this.bundleName = bundleName;
            this.assetName = assetName;
        }

        /// <summary>
        /// persistant asks to keep the asset loaded; with no bundles every load is a fresh placeholder anyway.
        /// </summary>
        public T Load<T>(bool persistant = true) where T : UnityEngine.Object
        {
            T asset = (T)System.Activator.CreateInstance(typeof(T), true);
            asset.name = assetName;
            return asset;
        }
    }
}
