namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// An item on the merge board: its board-wide id, template and status.
    /// </summary>
    public partial class MergeItem
    {
        public uint uuid;
        public string templateId;
        public MergeItemStatus status;
    }

    /// <summary>
    /// A generator item: charges left and the time (Unix seconds) its cooldown ends.
    /// </summary>
    public partial class MergeGenItem : MergeItem
    {
        public int charges;
        public long cdUntil;
        public string loots;
        public int lootIndex;
    }

    /// <summary>
    /// A bubble that pops when its timer runs out.
    /// </summary>
    public class MergeBubbleItem : MergeItem
    {
        public IdleTimer idleTimer;
    }
}
