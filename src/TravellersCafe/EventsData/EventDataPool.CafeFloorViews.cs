/*
 * Adds the pool's factories for the two floor click events: each takes a reused or new object of
 * that type and fills its one field with the clicked unit or decor slot.
 */
using Miraren.TravellersCafe.Model;

namespace Miraren.TravellersCafe.EventsData
{
    public partial class EventDataPool
    {
        public ViewEventUnitClickedData GetViewEventUnitClickedData(Unit unit)
        {
            var data = Get<ViewEventUnitClickedData>();
            data.unit = unit;
            return data;
        }

        public ViewEventDecorClickedData GetViewEventDecorClickedData(DecorSlot decorSlot)
        {
            var data = Get<ViewEventDecorClickedData>();
            data.decorSlot = decorSlot;
            return data;
        }
    }
}
