namespace Miraren.AdorableGarden.Model
{
    public partial class MergeOrder
    {
        /// <summary>
        /// Whether item i of this order is on the board now.
        /// </summary>
        public bool IsOrderItemCompletedByIndex(int index) => IsOrderItemCompletedByIndex(statusFlag, index);

        /// <summary>
        /// Whether bit index is set in an order's status flag (item index on the board).
        /// </summary>
        public static bool IsOrderItemCompletedByIndex(int statusFlag, int index) => (statusFlag & (1 << index)) != 0;
    }
}
