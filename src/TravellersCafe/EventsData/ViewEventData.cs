/*
 * Field holders for view events: a clicked unit, a completed food request with the given answer's
 * index, and a clicked decor slot.
 */
using Miraren.TravellersCafe.Model;

namespace Miraren.TravellersCafe.EventsData
{
    public class ViewEventUnitClickedData : EventData
    {
        public Unit unit;
    }

    public class ViewEventFoodRequestCompletedData : EventData
    {
        public Unit unit;
        public int givenAnswerIndex;
    }

    public class ViewEventDecorClickedData : EventData
    {
        public DecorSlot decorSlot;
    }
}
