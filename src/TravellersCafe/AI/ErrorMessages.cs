/*
 * Lists the failure keys of sanctuary requests, in alphabetical order and numbered implicitly from
 * 0. Inserting a member in the middle shifts the number of every later member, which matters
 * wherever the number rather than the name is kept.
 */
namespace Miraren.TravellersCafe.AI
{
    /// <summary>
    /// The keys a failed sanctuary request throws with (by name).
    /// </summary>
    public enum ErrorMessages
    {
        BarnOutOfSpace,
        CraftSlotIsLocked,
        CraftSlotOutOfRange,
        InsufficientCost,
        InsufficientCount,
        InsufficientCraftCost,
        InsufficientDecor,
        InsufficientGems,
        InsufficientResource,
        InsufficientStars,
        InvalidCraftItem,
        InvalidItem,
        NotCrafted,
        NotCrafting,
        NotCraftingSlot,
        NotEmpty,
        NotQueued,
        RoomNotUnlocked,
        SlotAlreadyUnlocked,
        StillDirty,
        UnsupportedSpecType,
    }
}
