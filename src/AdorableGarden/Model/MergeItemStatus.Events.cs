namespace Miraren.AdorableGarden.Model
{
    public static partial class MergeItemStatusExtensions
    {
        /// <summary>
        /// Items that show their icon (up to Bubble) can be selected to show their info.
        /// </summary>
        public static bool IsSelectable(this MergeItemStatus status)
        {
            return status <= MergeItemStatus.Bubble;
        }
    }
}
