/*
 * Removes the view of a unit that left a room named by the event. It does nothing when that room
 * has no view. GetUnitId reports the unit's instance id.
 */
using System.Collections;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.View;

namespace Miraren.TravellersCafe.EventsData
{
    public class ModelEventUnitExitedViewHandler : ModelEventUnitViewHandler
    {
        public override string GetUnitId(EventData eventData)
        {
            var unitExitedData = (ModelEventUnitExitedData) eventData;
            return unitExitedData.unit.GetInstanceId();
        }

        protected override IEnumerator PlayInternal(CoreGameView coreGameView, CoreGame coreGame, EventData eventData)
        {
            var unitExitedData = (ModelEventUnitExitedData) eventData;
            var roomsSubView = coreGameView.GetSubView<RoomsSubView>();
            var roomView = roomsSubView?.GetRoomViewByTemplateId(unitExitedData.room.templateId);
            if (roomView == null)
                yield break;

            // The view is looked up by the model unit itself, not by an id.
            roomView.RemoveUnitView(unitExitedData.unit);
        }
    }
}
