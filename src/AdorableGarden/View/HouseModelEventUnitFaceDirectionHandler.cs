/*
 * Turns an existing unit view in the house scene to face the direction carried by the event. It
 * does nothing if the unit or its view is absent.
 */
using System.Collections;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;

namespace Miraren.AdorableGarden.View
{
    public class HouseModelEventUnitFaceDirectionHandler : HouseModelEventViewHandler
    {
        protected override IEnumerator PlayInternal(HouseGame gardenGame, HouseGameView gardenGameView, EventData eventData)
        {
            var modelEventUnitFaceDirectionData = (ModelEventUnitFaceDirectionData) eventData;
            if (modelEventUnitFaceDirectionData.unit == null)
            {
                yield break;
            }

            UnitView unitView = gardenGameView.GetSubView<UnitsSubView>().GetUnitView(modelEventUnitFaceDirectionData.unit.instanceId);

            if (unitView == null)
            {
                yield break;
            }

            // SetOrientation receives the inverse of isLeft: isLeft true passes false, and isLeft
            // false passes true.
            unitView.SetOrientation(!modelEventUnitFaceDirectionData.isLeft);
        }
    }
}
