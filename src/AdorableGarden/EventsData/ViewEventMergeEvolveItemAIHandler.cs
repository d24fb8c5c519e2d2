/*
 * Spends the cost to evolve the merge item at the event's board cell (x, y).
 */
using Miraren.AdorableGarden.AI;

namespace Miraren.AdorableGarden.EventsData;

public class ViewEventMergeEvolveItemAIHandler : HouseViewEventAIHandler
{
	protected override void ExecuteInternal(HouseLogicContext context, EventData myEventData)
	{
		ViewEventMergeEvolveItemData viewEventMergeEvolveItemData = (ViewEventMergeEvolveItemData)myEventData;
		SkyDebug.Log("[ViewEventMergeEvolveItemData].ExecuteInternal");
		context.game.MergeBoardConsumeCostToEvolveItem(viewEventMergeEvolveItemData.x, viewEventMergeEvolveItemData.y);
	}
}
