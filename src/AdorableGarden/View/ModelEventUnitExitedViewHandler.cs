/*
 * Removes the view of a unit that left the garden by handing the unit to UnitsSubView. An event
 * with no unit does nothing.
 */
using System.Collections;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;

namespace Miraren.AdorableGarden.View
{
	public class ModelEventUnitExitedViewHandler : GardenModelEventViewHandler
	{
		protected override IEnumerator PlayInternal(GardenGame gardenGame, GardenGameView gardenGameView, EventData eventData)
		{
			var modelEventUnitExitedData = (ModelEventUnitExitedData) eventData;
			if (modelEventUnitExitedData.unit == null)
			{
				yield break;
			}

			gardenGameView.GetSubView<UnitsSubView>().RemoveUnitView(gardenGame, gardenGameView, modelEventUnitExitedData.unit);
		}
	}
}
