/*
 * Removes a yard unit's view by passing the unit to UnitsSubView.RemoveUnitView. If the event
 * carries no unit, the routine ends without any change.
 */
using System.Collections;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;

namespace Miraren.AdorableGarden.View
{
    public class YardModelEventUnitExitedViewHandler : YardModelEventViewHandler
    {
        protected override IEnumerator PlayInternal(YardGame yardGame, YardGameView yardGameView, EventData eventData)
        {
            var modelEventUnitExitedData = (ModelEventUnitExitedData) eventData;
            if (modelEventUnitExitedData.unit == null)
            {
                yield break;
            }

            yardGameView.GetSubView<UnitsSubView>().RemoveUnitView(yardGame, yardGameView, modelEventUnitExitedData.unit);
        }
    }
}
