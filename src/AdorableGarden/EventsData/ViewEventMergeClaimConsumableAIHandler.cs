/*
 * Uses the loot item at the event's board cell (x, y) through the game's MergeBoardUseLootItem.
 */
using Miraren.AdorableGarden.AI;

namespace Miraren.AdorableGarden.EventsData;

public class ViewEventMergeClaimConsumableAIHandler : HouseViewEventAIHandler
{
	protected override void ExecuteInternal(HouseLogicContext context, EventData myEventData)
	{
		ViewEventMergeClaimConsumableData viewEventMergeClaimConsumableData = (ViewEventMergeClaimConsumableData)myEventData;
		SkyDebug.Log("[ViewEventMergeClaimConsumableAIHandler].ExecuteInternal");
		context.game.MergeBoardUseLootItem(viewEventMergeClaimConsumableData.x, viewEventMergeClaimConsumableData.y);
	}
}
