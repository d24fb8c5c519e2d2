using UnityEngine;

namespace Miraren.TravellersCafe.Template
{
    public enum PlacementType
    {
        Normal,
        Queue,
        Service,
        Pay,
        Idle,
        Decor,
    }

    /// <summary>
    /// A named point in a room (a door, a queue spot, a seat ...), in room space.
    /// </summary>
    public class PlacementData
    {
        public string placementId;
        public PlacementType placementType;
        public Vector2 pos;

        public PlacementData(string placementId, PlacementType placementType, Vector2 pos)
        {
            this.placementId = placementId;
            this.placementType = placementType;
            this.pos = pos;
        }
    }
}
