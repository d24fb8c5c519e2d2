using System.Collections.Generic;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The staff placements of a room, in order under this point: the staff at index i stands at the i-th one.
    /// </summary>
    public class PlacementStaffSet : PlacementPt
    {
        /// <summary>
        /// The placement point at that index among this set's points, or null outside them.
        /// </summary>
        public PlacementPt GetPlacementPtByIndex(int index)
        {
            List<PlacementPt> points = new List<PlacementPt>();
            foreach (PlacementPt placementPt in GetComponentsInChildren<PlacementPt>())
            {
                if (placementPt != this)
                {
                    points.Add(placementPt);
                }
            }
            return index >= 0 && index < points.Count ? points[index] : null;
        }
    }
}
