namespace Miraren.AdorableGarden.Model
{
    public partial class CropSlot
    {
        public CropSlotState cropSlotState;

        /// <summary>
        /// Changes the slot's state and reports the slot to its listeners.
        /// </summary>
        public void SetCropSlotState(CropSlotState newState)
        {
            cropSlotState = newState;
            ModelEventCropSlotStateChanged?.Invoke(this);
        }
    }
}
