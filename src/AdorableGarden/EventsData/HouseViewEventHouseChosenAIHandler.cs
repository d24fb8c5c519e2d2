/*
 * Logs the chosen house template id and forwards it to the AI's ChooseHouseRequest.
 */
using Miraren.AdorableGarden.AI;

namespace Miraren.AdorableGarden.EventsData;

public class HouseViewEventHouseChosenAIHandler : HouseViewEventAIHandler
{
	protected override void ExecuteInternal(HouseLogicContext context, EventData myEventData)
	{
		ViewEventHouseChosenData viewEventHouseChosenData = (ViewEventHouseChosenData)myEventData;
		SkyDebug.Log("[HouseViewEventHouseChosenAIHandler].ExecuteInternal House chosen [" + viewEventHouseChosenData.houseTemplateId + "]");
		context.Ai.ChooseHouseRequest(viewEventHouseChosenData.houseTemplateId);
	}
}
