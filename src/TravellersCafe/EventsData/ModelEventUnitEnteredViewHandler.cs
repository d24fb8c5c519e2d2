/*
 * Creates the view of a unit that entered a room, using the event's placementId. It does nothing
 * when that room has no view. GetUnitId reports the entering unit's instance id.
 */
using System.Collections;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.Model;
using Miraren.TravellersCafe.View;

namespace Miraren.TravellersCafe.EventsData
{
    public class ModelEventUnitEnteredViewHandler : ModelEventUnitViewHandler
    {
        public override string GetUnitId(EventData eventData)
        {
            var unitEnteredData = (ModelEventUnitEnteredData) eventData;
            return unitEnteredData.unit.GetInstanceId();
        }

        protected override IEnumerator PlayInternal(CoreGameView coreGameView, CoreGame coreGame, EventData eventData)
        {
            // The direct cast throws for a different event type.
            var unitEnteredData = (ModelEventUnitEnteredData) eventData;
            var roomsSubView = coreGameView.GetSubView<RoomsSubView>();
            var roomView = roomsSubView?.GetRoomViewByTemplateId(unitEnteredData.room.templateId);
            if (roomView == null)
                yield break;
            
            // The view is created at once, with no waiting, so the handler finishes in the same
            // frame.
            roomView.CreateUnitView(coreGame, coreGameView, unitEnteredData.unit, unitEnteredData.placementId);
        }
    }
}
