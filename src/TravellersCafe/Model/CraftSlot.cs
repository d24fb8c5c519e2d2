namespace Miraren.TravellersCafe.Model
{
    /// <summary>
    /// One queue slot of a sanctuary maker: the item it crafts, its state (-1 empty, 0 queued, 1 crafting,
    /// 2 crafted), when the craft ends (unix sec) and whether the slot is unlocked. Every change marks it
    /// dirty until it is saved.
    /// </summary>
    public class CraftSlot
    {
        public string craftItemId { get; private set; }
        public int craftState { get; private set; } = -1;
        public long craftEndAt { get; private set; } = -1;
        public bool isSlotUnlocked { get; private set; }
        public bool isDirty { get; private set; }

        public void SetCraftItemId(string id)
        {
            isDirty |= craftItemId != id;
            craftItemId = id;
        }

        public void SetCraftState(int state)
        {
            isDirty |= craftState != state;
            craftState = state;
        }

        public void SetCraftEndAt(long endAt)
        {
            isDirty |= craftEndAt != endAt;
            craftEndAt = endAt;
        }

        public void SetIsSlotUnlocked(bool isUnlocked)
        {
            isDirty |= isSlotUnlocked != isUnlocked;
            isSlotUnlocked = isUnlocked;
        }

        public void ForceIsDirty()
        {
            isDirty = true;
        }

        public void ClearIsDirty()
        {
            isDirty = false;
        }
    }
}
