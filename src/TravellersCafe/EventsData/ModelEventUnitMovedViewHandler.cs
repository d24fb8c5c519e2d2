/*
 * Starts a unit's view moving to the event's target. The event names no room, so the handler
 * searches every room view for the one that currently holds the unit's view. It returns right
 * after starting the move rather than waiting for it to finish.
 */
using System.Collections;
using System.Linq;
using Miraren.TravellersCafe.Core;
using Miraren.TravellersCafe.View;

namespace Miraren.TravellersCafe.EventsData
{
    public class ModelEventUnitMovedViewHandler : ModelEventUnitViewHandler
    {
        public override string GetUnitId(EventData eventData)
        {
            var unitMovedData = (ModelEventUnitMovedData) eventData;
            return unitMovedData.unit.GetInstanceId();
        }

        protected override IEnumerator PlayInternal(CoreGameView coreGameView, CoreGame coreGame, EventData eventData)
        {
            if (eventData == null)
                yield break;

            var unitMovedData = (ModelEventUnitMovedData) eventData;
            var currRoomId = coreGame.CurRoomId;
            var allRoomViews = coreGameView.GetSubView<RoomsSubView>()?.GetAllRoomViews();
            // FirstOrDefault returns the first room view holding this unit's view, or null when
            // none does, and in that case the handler exits.
            var fromRoomView = allRoomViews?.FirstOrDefault(curRoomView => curRoomView.GetUnitView(unitMovedData.unit.GetInstanceId()) != null);
            if (fromRoomView == null)
                yield break;
            
            var unitView = fromRoomView.GetUnitView(GetUnitId(eventData));
            if (unitView == null)
                yield break;

            // MoveTo is only started here. The coroutine ends in the same frame, so later events
            // do not wait for the walk.
            unitView.MoveTo(unitMovedData.to);
        }
        
    }
}
