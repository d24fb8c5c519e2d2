using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Util;

namespace Miraren.AdorableGarden.EventsData;

/// <summary>
/// When a house view is made, the units its house shows are spawned at the view's unit placements, and
/// the default decor its house lacks is placed at the view's decor placements.
/// </summary>
public partial class HouseViewEventHouseViewCreatedAIHandler
{
	protected override void ExecuteInternal(HouseLogicContext context, EventData myEventData)
	{
		ViewEventHouseViewCreatedData eventData = (ViewEventHouseViewCreatedData)myEventData;
		SkyDebug.Log($"[HouseViewEventHouseViewCreatedAIHandler].ExecuteInternal HouseView created [{eventData.houseType}]");
		House house = context.Game.houseManager.GetHouse(eventData.houseType);
		if (house == null)
		{
			SkyDebug.LogError($"[HouseViewEventHouseViewCreatedAIHandler].ExecuteInternal House is null [{eventData.houseType}]");
			return;
		}
		HouseTemplate houseTemplate = HouseTemplate.GetById(house.houseTemplateId);
		HouseView houseView = context.View.GetSubView<HouseSubView>().GetHouseView(eventData.houseType);
		CreateHouseUnits(context, house, houseTemplate, houseView);
		HouseGameAIExt.AddDefaultDecorsIfNeeded(context, house);
	}

	/// <summary>
	/// Spawns one unit of the template at the house view's placement of that unit index, unless the
	/// house already shows one.
	/// </summary>
	private void CreateHouseUnitSingle(HouseLogicContext context, House house, HouseView houseView, string unitTemplateId, int unitIndex)
	{
		if (house.unitsManager.GetByTemplateId(unitTemplateId) >= 0)
		{
			return;
		}
		HouseGameAIExt.CreateNewUnit(context, unitTemplateId, house.houseType, HouseViewUtil.GetUnitPlacementId(unitIndex), null);
	}
}
