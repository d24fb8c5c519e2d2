/// <summary>
/// Names an asset inside a bundle (and atlas, which plays no part here). The build has no bundles, so a
/// load gives a blank placeholder object named after the asset.
/// </summary>
public partial class AssetData
{
    public string bundleName;
    public string assetName;
    UnityEngine.Object loaded;
    int loadCount;

    public AssetData(string bundleName, string assetName, string atlasName = null)
    {
        this.bundleName = bundleName;
        this.assetName = assetName;
    }

    /// <summary>
    /// A persistant load shares one loaded asset, kept until each such load is unloaded; otherwise every load is
    /// a fresh copy. With no bundles the asset is a blank placeholder named after it.
    /// </summary>
    public T Load<T>(bool persistant = true) where T : UnityEngine.Object
    {
        if (!persistant)
        {
            return Create<T>();
        }
        loaded ??= Create<T>();
        loadCount++;
        return (T)loaded;
    }

    public void Unload<T>() where T : UnityEngine.Object
    {
        if (loadCount > 0 && --loadCount == 0)
        {
            loaded = null;
        }
    }

    T Create<T>() where T : UnityEngine.Object
    {
        T asset = (T)System.Activator.CreateInstance(typeof(T), true);
        asset.name = assetName;
        return asset;
    }
}
