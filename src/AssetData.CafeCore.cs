/// <summary>
/// The asset a persistant load keeps, without loading it.
/// </summary>
public partial class AssetData
{
    /// <summary>
    /// The asset a persistant Load has loaded and not unloaded yet; null when there is none (or it is no T).
    /// </summary>
    public T GetLoadedAsset<T>() where T : UnityEngine.Object
    {
        return loaded as T;
    }
}
