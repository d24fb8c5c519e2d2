namespace Miraren.TravellersCafe.Model
{
    public partial class DecorSlot
    {
        /// <summary>
        /// The instance id of the unit using the slot, 0 when none is.
        /// </summary>
        public long childUnitId => childUnit != null ? childUnit.instanceId : 0;
    }
}
