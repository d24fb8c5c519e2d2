using UnityEngine;

namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// Keeps the sanctuary room at the room scroller's position (RoomViewCompSanctuaryScrollPosController).
    /// </summary>
    public class RoomViewCompSanctuaryScrollPos : RoomViewComp
    {
    }
}
