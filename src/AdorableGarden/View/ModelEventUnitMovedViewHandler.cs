/*
 * Moves an existing garden unit view to the event's destination, finding the view by the unit's
 * instanceId. A missing unit or view leaves the scene unchanged.
 */
using System.Collections;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;

namespace Miraren.AdorableGarden.View
{
	public class ModelEventUnitMovedViewHandler : GardenModelEventViewHandler
	{
		protected override IEnumerator PlayInternal(GardenGame gardenGame, GardenGameView gardenGameView, EventData eventData)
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

			// MoveTo is called but not awaited, so this handler completes straight after.
			unitView.MoveTo(modelEventUnitMovedData.to);
		}
	}
}
