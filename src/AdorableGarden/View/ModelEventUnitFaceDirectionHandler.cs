/*
 * Sets the facing of an existing garden unit view from the event, using the same mapping as the
 * house version: SetOrientation gets !isLeft.
 */
using System.Collections;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;

namespace Miraren.AdorableGarden.View
{
	public class ModelEventUnitFaceDirectionHandler : GardenModelEventViewHandler
	{
		protected override IEnumerator PlayInternal(GardenGame gardenGame, GardenGameView gardenGameView, EventData eventData)
		{
			var modelEventUnitFaceDirectionData = (ModelEventUnitFaceDirectionData) eventData;
			if (modelEventUnitFaceDirectionData.unit == null)
			{
				yield break;
			}

			UnitView unitView = gardenGameView.GetSubView<UnitsSubView>().GetUnitView(modelEventUnitFaceDirectionData.unit.instanceId);

			// A unit without a view in UnitsSubView is skipped silently.
			if (unitView == null)
			{
				yield break;
			}

			unitView.SetOrientation(!modelEventUnitFaceDirectionData.isLeft);
		}
	}
}
