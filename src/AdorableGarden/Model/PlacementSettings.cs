using UnityEngine;

namespace Miraren.AdorableGarden.Model
{
    /// <summary>
    /// Where and how a unit or object is placed in its room.
    /// </summary>
    public class PlacementSettings
    {
        public bool isFaceRight;
        public Vector3 roomPos;
        public Vector3 scale;
        public int sortingOrder;

        public PlacementSettings(bool isFaceRight, Vector3 roomPos, Vector3 scale, int sortingOrder)
        {
            this.isFaceRight = isFaceRight;
            this.roomPos = roomPos;
            this.scale = scale;
            this.sortingOrder = sortingOrder;
        }
    }
}
