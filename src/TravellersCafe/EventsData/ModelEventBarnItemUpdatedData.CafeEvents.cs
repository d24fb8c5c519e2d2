namespace Miraren.TravellersCafe.EventsData
{
    public partial class ModelEventBarnItemUpdatedData
    {
        /// <summary>
        /// The count of this barn item before and after the change.
        /// </summary>
        public int oldItemCount;
        public int newItemCount;
    }
}
