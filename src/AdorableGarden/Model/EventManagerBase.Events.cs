namespace Miraren.AdorableGarden.Model
{
    public abstract partial class EventManagerBase
    {
        /// <summary>
        /// The stored value under key, or T's default when none is stored.
        /// </summary>
        public T GetDataStoreValue<T>(string key) => GetDataStoreValue(key, default(T));
    }
}
