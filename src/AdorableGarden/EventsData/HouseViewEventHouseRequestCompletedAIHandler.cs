/*
 * Logs and calls the AI's CompleteHouseRequest. The event data is only type-checked by the cast.
 */
using Miraren.AdorableGarden.AI;

namespace Miraren.AdorableGarden.EventsData;

public class HouseViewEventHouseRequestCompletedAIHandler : HouseViewEventAIHandler
{
	protected override void ExecuteInternal(HouseLogicContext context, EventData myEventData)
	{
		_ = (ViewEventHouseRequestCompletedData)myEventData;
		SkyDebug.Log("[HouseViewEventHouseRequestCompletedAIHandler].ExecuteInternal House completed");
		context.Ai.CompleteHouseRequest();
	}
}
