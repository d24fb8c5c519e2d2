using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.Template;

namespace Miraren.TravellersCafe.EventsData
{
    public class ModelEventTreasureHuntMapUpdatedData : EventData
    {
        public TreasureHuntMap map;
    }

    public class ViewEventRoomScrollData : EventData
    {
        public RoomData.RoomDir dir;
    }
}
