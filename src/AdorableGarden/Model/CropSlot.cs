using System;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// One planting slot of a crop set.
    /// </summary>
    public partial class CropSlot
    {
        public string cropTemplateId;
        public int slotIndex;
        public DecorStatus status;

        public event Action<CropSlot> ModelEventCropSlotStateChanged;
    }
}
