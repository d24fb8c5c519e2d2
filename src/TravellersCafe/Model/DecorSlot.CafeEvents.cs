namespace Miraren.TravellersCafe.Model
{
    public partial class DecorSlot
    {
        /// <summary>
        /// The instance id of the unit using the slot, 0 when none is.
        /// </summary>
        public long childUnitId => childUnit != null ? childUnit.instanceId : 0;

        /// <summary>
        /// The value stored under key, or T's default when none is.
        /// </summary>
        public T GetDataStoreValue<T>(string key)
        {
            return GetDataStoreValue(key, default(T));
        }
    }
}
