/*
 * Completes a merge order through the context, using the AI's merge sub-controller and the order
 * id from the event.
 */
using Miraren.AdorableGarden.AI;

namespace Miraren.AdorableGarden.EventsData;

public class HouseViewEventMergeOrderCompleteRequestedAIHandler : HouseViewEventAIHandler
{
	protected override void ExecuteInternal(HouseLogicContext context, EventData myEventData)
	{
		ViewEventMergeOrderCompleteRequestedData viewEventMergeOrderCompleteRequestedData = (ViewEventMergeOrderCompleteRequestedData)myEventData;
		SkyDebug.Log("[HouseViewEventMergeOrderCompleteRequestedAIHandler].ExecuteInternal");
		// The sub-controller is fetched on each event rather than cached, because this handler
		// instance is shared.
		Miraren.AdorableGarden.AI.MergeHouseAISubController mergeSubController = context.Ai.GetAISubController<Miraren.AdorableGarden.AI.MergeHouseAISubController>();
		context.CompleteOrderAndGenerateOrders(mergeSubController, viewEventMergeOrderCompleteRequestedData.orderId);
	}
}
