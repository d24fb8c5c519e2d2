namespace Miraren.TravellersCafe.View
{
    /// <summary>
    /// Keeps the sanctuary room at the room scroller's position (RoomViewCompSanctuaryScrollPosController).
    /// </summary>
    public class RoomViewCompSanctuaryScrollPos : RoomViewComp
    {
        public string CurRoomId { get; set; }
        public PlacementPoint RoomPlacementPoint { get; set; }
        public RoomCameraScroller RoomScroller { get; set; }
    }
}
