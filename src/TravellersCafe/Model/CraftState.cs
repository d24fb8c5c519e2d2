namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// The states of a maker's craft slot (CraftSlot.craftState).
    /// </summary>
    public static class CraftState
    {
        public const int none = -1;
        public const int queued = 0;
        public const int crafting = 1;
        public const int crafted = 2;
    }
}
