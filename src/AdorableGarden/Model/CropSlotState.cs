namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// What a crop slot is doing; null while it just grows. Views compare old and new states by
    /// type.
    /// </summary>
    public abstract class CropSlotState
    {
    }

    /// <summary>
    /// A gardener is harvesting the slot's crop.
    /// </summary>
    public class CropSlotStateHarvesting : CropSlotState
    {
    }
}
