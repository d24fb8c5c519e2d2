/*
 * Moves an existing yard unit view to the event's destination, finding the view by the unit's
 * instanceId. A missing unit or view stops the routine, and the move is started but not awaited.
 */
using System.Collections;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;

namespace Miraren.AdorableGarden.View
{
    public class YardModelEventUnitMovedViewHandler : YardModelEventViewHandler
    {
        protected override IEnumerator PlayInternal(YardGame gardenGame, YardGameView gardenGameView, EventData eventData)
        {
            var modelEventUnitMovedData = (ModelEventUnitMovedData) eventData;
            if (modelEventUnitMovedData.unit == null)
            {
                yield break;
            }

            UnitView unitView = gardenGameView.GetSubView<UnitsSubView>().GetUnitView(modelEventUnitMovedData.unit.instanceId);

            if (unitView == null)
            {
                yield break;
            }

            unitView.MoveTo(modelEventUnitMovedData.to);
        }
    }
}
