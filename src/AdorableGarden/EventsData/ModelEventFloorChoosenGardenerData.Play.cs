namespace Miraren.AdorableGarden.EventsData
{
    public partial class ModelEventFloorChoosenGardenerData
    {
        /// <summary>
        /// The gardener the floor hired.
        /// </summary>
        public string staffId;
    }
}
