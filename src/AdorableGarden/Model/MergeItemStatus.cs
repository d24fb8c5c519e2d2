namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// A merge-board item's state. Order matters: up to Bubble the item shows its icon, from
    /// Jammed on it cannot merge. Static, Idle, PLACED and Unlocked name the plain state.
    /// </summary>
    public enum MergeItemStatus
    {
        Default = 0,
        Static = Default,
        Idle = Default,
        PLACED = Default,
        Unlocked = Default,
        CrossedBelt,
        Packed,
        Bubble,
        Final,
        Jammed,
        Visible = Jammed,
        LockedVisible = Jammed,
        LockedBubble,
        Locked,
        Blocked = Bubble,
    }

    public static partial class MergeItemStatusExtensions
    {
        /// <summary>
        /// Only plain, packed and bubble items can be picked up (a bubble can be deleted, which pops it);
        /// belt-crossed items are merge targets only.
        /// </summary>
        public static bool IsDraggable(this MergeItemStatus status)
        {
            return status == MergeItemStatus.Default || status == MergeItemStatus.Packed || status == MergeItemStatus.Bubble;
        }

        public static bool IsMergable(this MergeItemStatus status)
        {
            return status < MergeItemStatus.Jammed;
        }
    }
}
