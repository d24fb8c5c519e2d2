/*
 * Resets a generator cooldown through the context, using the event's item and cost type.
 */
using Miraren.AdorableGarden.AI;

namespace Miraren.AdorableGarden.EventsData;

public class ViewEventMergeResetGenCdAIHandler : HouseViewEventAIHandler
{
	protected override void ExecuteInternal(HouseLogicContext context, EventData myEventData)
	{
		ViewEventMergeResetGenCdData viewEventMergeResetGenCdData = (ViewEventMergeResetGenCdData)myEventData;
		SkyDebug.Log("[ViewEventMergeResetGenCdAIHandler].ExecuteInternal");
		context.MergeBoardResetGenCd(viewEventMergeResetGenCdData.item, viewEventMergeResetGenCdData.costType);
	}
}
