namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// What a decor slot is busy with (growing, crafting ...); null is none.
    /// </summary>
    public class DecorSlotState
    {
    }
}
