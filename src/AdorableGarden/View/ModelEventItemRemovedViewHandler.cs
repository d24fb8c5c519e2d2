/*
 * Removes the view of an item that has left the model, looking it up in ItemsSubView by the item's
 * instanceId. An event with no item does nothing.
 */
using System.Collections;
using Miraren.AdorableGarden.EventsData;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;

namespace Miraren.AdorableGarden.View
{
	public class ModelEventItemRemovedViewHandler : ModelEventViewHandler
	{
		protected override IEnumerator PlayInternal(CoreGame coreGame, CoreGameView coreGameView, EventData eventData)
		{
			var modelEventItemRemovedData = (ModelEventItemRemovedData) eventData;

			if (modelEventItemRemovedData.item == null)
			{
				yield break;
			}

			Item item = modelEventItemRemovedData.item;

			coreGameView.GetSubView<ItemsSubView>().RemoveItemView(coreGame, coreGameView, item.instanceId);
		}
	}
}
