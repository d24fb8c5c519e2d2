namespace Miraren.TravellersCafe.View
{
    public partial class CafeObjectView
    {
        /// <summary>
        /// The room view this object stands in.
        /// </summary>
        public RoomView ParentRoomView => GetComponentInParent<RoomView>();
    }
}
