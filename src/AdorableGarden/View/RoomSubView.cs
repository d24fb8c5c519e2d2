using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The sub-view holding a scene's room.
    /// </summary>
    public class RoomSubView : MonoBehaviour
    {
        public Transform roomParent;

        public RoomView GetRoomView()
        {
            return roomParent.GetComponentInChildren<RoomView>();
        }
    }

    /// <summary>
    /// The garden scene's room sub-view.
    /// </summary>
    public partial class GardenSubView : RoomSubView
    {
        public GardenView GardenView;

        public new GardenView GetRoomView()
        {
            return GardenView;
        }
    }
}
