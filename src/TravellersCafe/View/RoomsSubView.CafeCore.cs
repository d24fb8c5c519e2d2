namespace Miraren.TravellersCafe.View
{
    public partial class RoomsSubView
    {
        /// <summary>
        /// The placement point with that id in whichever room has it, or null.
        /// </summary>
        public PlacementPoint GetPlacementPointById(string placementId)
        {
            foreach (RoomView roomView in GetAllRoomViews())
            {
                PlacementPoint point = roomView.GetPlacementPoint(placementId);
                if (point != null)
                {
                    return point;
                }
            }
            return null;
        }
    }
}
