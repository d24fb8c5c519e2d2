using UnityEngine;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The sub-view holding a scene's room.
    /// </summary>
    public class RoomSubView : MonoBehaviour
    {
        public Transform roomParent;

        public virtual BaseRoomView GetRoomView()
        {
            return roomParent.GetComponentInChildren<BaseRoomView>();
        }
    }

    /// <summary>
    /// The garden scene's room sub-view.
    /// </summary>
    public class GardenSubView : RoomSubView
    {
        public GardenView GardenView;

        public override BaseRoomView GetRoomView()
        {
            return GardenView;
        }
    }
}
