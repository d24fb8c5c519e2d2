using UnityEngine.Rendering;

namespace Miraren.AdorableGarden.View
{
    public partial class BaseRoomView
    {
        /// <summary>
        /// The order the room is drawn in among the scene's rooms: its sorting group's, or 0 for a
        /// room without one.
        /// </summary>
        public int GetSortingOrder()
        {
            SortingGroup sortingGroup = GetComponent<SortingGroup>();
            return sortingGroup != null ? sortingGroup.sortingOrder : 0;
        }
    }
}
