namespace Miraren.AdorableGarden.Model
{
    public partial class CropSet
    {
        /// <summary>
        /// The slot at slotIndex, or null when the set has no such slot.
        /// </summary>
        public CropSlot GetCropSlot(int slotIndex)
        {
            return slotIndex >= 0 && slotIndex < slots.Count ? slots[slotIndex] : null;
        }
    }
}
