/*
 * Removes a merge board entry. Blocked items are expired as bubbles, looked up by uuid. Everything
 * else, including events with no item, is deleted by board coordinates.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.EventsData;

public class ViewEventMergeDeleteItemAIHandler : HouseViewEventAIHandler
{
	protected override void ExecuteInternal(HouseLogicContext context, EventData myEventData)
	{
		ViewEventMergeDeleteItemData viewEventMergeDeleteItemData = (ViewEventMergeDeleteItemData)myEventData;
		SkyDebug.Log("[ViewEventMergeDeleteItemAIHandler].ExecuteInternal");
		if (viewEventMergeDeleteItemData.item?.status == MergeItemStatus.Blocked)
		{
			context.game.MergeBoardExpireBubble(viewEventMergeDeleteItemData.item.uuid);
		}
		else
		{
			context.game.MergeBoardDeleteItem(viewEventMergeDeleteItemData.x, viewEventMergeDeleteItemData.y);
		}
	}
}
