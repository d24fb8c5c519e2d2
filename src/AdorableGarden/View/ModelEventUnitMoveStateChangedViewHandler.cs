/*
 * Logs a unit's move-state transition, then passes the old and new move states to its view's
 * OnMoveStateChanged.
 */
using System.Collections;
using System.Collections.Generic;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;

namespace Miraren.AdorableGarden.View
{
    public class ModelEventUnitMoveStateChangedViewHandler : GardenModelEventViewHandler
    {
        protected override IEnumerator PlayInternal(GardenGame gardenGame, GardenGameView gardenGameView, EventData eventData)
        {
            // Null event data, a missing unit, or a unit with no view in UnitsSubView is
            // skipped.
            if (eventData == null)
            {
                yield break;
            }

            // The as-cast turns a data object of another type into null, and the next check treats
            // that as a skip instead of throwing.
            var modelEventUnitMoveStateChangedData = eventData as ModelEventUnitMoveStateChangedData;
            if (modelEventUnitMoveStateChangedData == null || modelEventUnitMoveStateChangedData.unit == null)
            {
                yield break;
            }
            // The transition is logged before the view lookup, so it is logged even for units that
            // have no view.
            SkyDebug.Log("[ModelEventUnitMoveStateChangedViewHandler].PlayInternal From " + modelEventUnitMoveStateChangedData.moveStateOld + " to: " +
                         modelEventUnitMoveStateChangedData.moveStateNew);
            var unitView = gardenGameView.GetSubView<UnitsSubView>().GetUnitView(modelEventUnitMoveStateChangedData.unit.instanceId);
            if (unitView == null)
            {
                yield break;
            }

            // Both the old state and the new state go to the view, in that order.
            unitView.OnMoveStateChanged(gardenGame,
                gardenGameView,
                modelEventUnitMoveStateChangedData.moveStateOld, modelEventUnitMoveStateChangedData.moveStateNew);

            // Ends without waiting, so anything OnMoveStateChanged starts is not awaited here.
            yield break;
        }
    }
}
