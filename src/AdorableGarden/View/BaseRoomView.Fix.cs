namespace Miraren.AdorableGarden.View
{
    public partial class BaseRoomView
    {
        /// <summary>
        /// The first placement point of that kind under this room, or null.
        /// </summary>
        public T GetPlacementPointByType<T>() where T : PlacementPt
        {
            return GetComponentInChildren<T>();
        }
    }
}
