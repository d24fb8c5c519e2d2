using System;

namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// A decor slot state that waits for the player to tap the decor.
    /// </summary>
    public class DecorSlotStateClickable : DecorSlotState
    {
        public bool isClicked;
    }

    /// <summary>
    /// An empty pot, ready to plant.
    /// </summary>
    public class DecorSlotStateCanGrow : DecorSlotStateClickable
    {
    }

    /// <summary>
    /// A pot growing growItemId until growUntil.
    /// </summary>
    public class DecorSlotStateGrowing : DecorSlotStateClickable
    {
        public string growItemId;
        public DateTimeOffset growUntil;
    }

    /// <summary>
    /// A pot whose growItemId is ripe.
    /// </summary>
    public class DecorSlotStateCanHarvest : DecorSlotStateClickable
    {
        public string growItemId;
    }

    /// <summary>
    /// A sanctuary maker and its craft queue.
    /// </summary>
    public class DecorSlotStateCraft : DecorSlotStateClickable
    {
        public CraftSlot[] craftSlots;
    }

    /// <summary>
    /// A hatchery holding the egg fairyEggId, which hatches once the items in req are given.
    /// </summary>
    public class DecorSlotStateEgg : DecorSlotStateClickable
    {
        public LootData.Chest[] req;
        public string fairyEggId;
    }

    /// <summary>
    /// The sanctuary fence, showing that a fairy can be unlocked or upgraded.
    /// </summary>
    public class DecorSlotStateFairyAlert : DecorSlotStateClickable
    {
    }
}
