using System.Collections.Generic;

namespace Miraren.AdorableGarden.View
{
    /// <summary>
    /// The garden's room: the lounge floor with the crop floors stacked above it.
    /// </summary>
    public partial class GardenView : RoomView
    {
        public FloorView LoungeFloorView;
        public List<FloorView> CropFloorViews = new List<FloorView>();

        public FloorView GetFloorView(string floorId)
        {
            if (LoungeFloorView != null && LoungeFloorView.FloorId == floorId)
            {
                return LoungeFloorView;
            }
            return CropFloorViews.Find(floorView => floorView.FloorId == floorId);
        }

        /// <summary>
        /// A placement point of a floor, or null.
        /// </summary>
        public PlacementPt GetPlacementPoint(string floorId, string placementId)
        {
            return GetFloorView(floorId)?.GetPlacementPoint(placementId);
        }
    }

    /// <summary>
    /// One floor of the garden.
    /// </summary>
    public partial class FloorView : BaseRoomView
    {
        public string FloorId;
    }
}
