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
            // Only null event data is checked; the event must carry a unit whose view exists in
            // UnitsSubView.
            if (eventData == null)
            {
                yield break;
            }

            var modelEventUnitMoveStateChangedData = eventData as ModelEventUnitMoveStateChangedData;
            SkyDebug.Log("[ModelEventUnitMoveStateChangedViewHandler].PlayInternal From " + modelEventUnitMoveStateChangedData.moveStateOld + " to: " +
                         modelEventUnitMoveStateChangedData.moveStateNew);
            // Both old and new move states go to the view, which decides how to react to the
            // change.
            gardenGameView.GetSubView<UnitsSubView>().GetUnitView(modelEventUnitMoveStateChangedData.unit.instanceId).OnMoveStateChanged(gardenGame,
                gardenGameView,
                modelEventUnitMoveStateChangedData.moveStateOld, modelEventUnitMoveStateChangedData.moveStateNew);

            yield break;
        }
    }
}
