/*
 * Removes a placed decor instance. When that decor was a wallpaper or a floor, the handler then
 * refills the emptied slot with its default decor.
 */
using Miraren.AdorableGarden.AI;

namespace Miraren.AdorableGarden.EventsData;

public class HouseViewEventDecorRemoveRequestedAIHandler : HouseViewEventAIHandler
{
	protected override void ExecuteInternal(HouseLogicContext context, EventData myEventData)
	{
		ViewEventHouseDecorInstanceRemoveRequestedData viewEventHouseDecorInstanceRemoveRequestedData = (ViewEventHouseDecorInstanceRemoveRequestedData)myEventData;
		SkyDebug.Log("[HouseViewEventDecorRemoveRequestedAIHandler].ExecuteInternal");
		// The instance is looked up before removal, so its template id and owning house type are
		// still available after the decor is gone.
		global::Miraren.AdorableGarden.Model.HouseGameExt.FindHouseDecor(context.Game, viewEventHouseDecorInstanceRemoveRequestedData.decorInstanceId, out var houseType, out var houseDecor);
		context.RemoveHouseDecor(viewEventHouseDecorInstanceRemoveRequestedData.houseType, viewEventHouseDecorInstanceRemoveRequestedData.decorInstanceId);
		// If the lookup found no decor, a null template id is passed; when no template comes back,
		// the handler stops without adding a default.
		global::Miraren.AdorableGarden.Template.HouseDecorTemplate byId = global::Miraren.AdorableGarden.Template.HouseDecorTemplate.GetById(houseDecor?.templateId);
		if (byId == null || (byId.decorType != global::Miraren.AdorableGarden.Model.HouseDecorType.Wallpaper && byId.decorType != global::Miraren.AdorableGarden.Model.HouseDecorType.Floor))
		{
			return;
		}
		// The house comes from the lookup's house type, not from the house type carried by the
		// event.
		global::Miraren.AdorableGarden.Model.House house = context.Game.houseManager.GetHouse(houseType);
		context.AddDefaultBySlot(house, byId.decorType);
	}
}
