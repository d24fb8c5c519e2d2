/*
 * Creates a unit view in the yard from the event's unit and placement settings, with no highlight
 * effect. An event with no unit does nothing.
 */
using System.Collections;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;

namespace Miraren.AdorableGarden.View
{
    public class YardModelEventUnitEnteredViewHandler : YardModelEventViewHandler
    {
        protected override IEnumerator PlayInternal(YardGame game, YardGameView view, EventData eventData)
        {
            var modelEventUnitEnteredData = (ModelEventUnitEnteredData) eventData;
            if (modelEventUnitEnteredData.unit == null)
            {
                yield break;
            }

            view.GetSubView<UnitsSubView>().CreateUnitView(game, view, modelEventUnitEnteredData.unit, modelEventUnitEnteredData.placementSettings);
        }
    }
}
