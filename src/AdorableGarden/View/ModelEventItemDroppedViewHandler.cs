/*
 * Handles an item-dropped event with no view change. It only casts the event, and that cast throws
 * if it is given another data type.
 */
using System.Collections;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;

namespace Miraren.AdorableGarden.View
{
	public class ModelEventItemDroppedViewHandler : ModelEventViewHandler
	{
		protected override IEnumerator PlayInternal(CoreGame coreGame, CoreGameView coreGameView, EventData eventData)
		{
			var modelEventItemDroppedData = (ModelEventItemDroppedData) eventData;
			yield break;
		}
	}
}
