namespace Miraren.Util
{
    /// <summary>
    /// A saved key-value store (a decor slot's, a live event's) that a loot table keeps its place in.
    /// </summary>
    public interface IDataStore
    {
        T GetDataStoreValue<T>(string key, T defaultValue);

        void SetDataStoreValue<T>(string key, T value);
    }
}
