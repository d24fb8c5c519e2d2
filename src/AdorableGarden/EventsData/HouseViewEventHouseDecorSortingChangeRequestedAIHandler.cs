/*
 * Forwards a decor sorting change straight to the game model: house type, decor instance id, sort
 * layer and sort order, with no checks here.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;

namespace Miraren.AdorableGarden.EventsData;

public class HouseViewEventHouseDecorSortingChangeRequestedAIHandler : HouseViewEventAIHandler
{
	protected override void ExecuteInternal(HouseLogicContext context, EventData myEventData)
	{
		ViewEventHouseDecorSortingChangeRequestedData viewEventHouseDecorSortingChangeRequestedData = (ViewEventHouseDecorSortingChangeRequestedData)myEventData;
		SkyDebug.Log("[HouseViewEventHouseDecorSortingChangeRequestedAIHandler].ExecuteInternal");
		context.Game.ModifyHouseDecorSorting(viewEventHouseDecorSortingChangeRequestedData.houseType, viewEventHouseDecorSortingChangeRequestedData.decorInstanceId, viewEventHouseDecorSortingChangeRequestedData.sortLayer, viewEventHouseDecorSortingChangeRequestedData.sortOrder);
	}
}
