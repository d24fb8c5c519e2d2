using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// A part of a room's view; its controller (type name + "Controller") drives it.
    /// </summary>
    public class RoomViewComp : MonoBehaviour
    {
        public RoomView RoomView => GetComponentInParent<RoomView>();
    }
}
