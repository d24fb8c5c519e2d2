/*
 * When a house view is removed, each unit listed in the house template that is present in the
 * house leaves the room. A missing house is logged and ignored, while a missing template throws
 * UnityException.
 */
using Miraren.AdorableGarden.AI;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.EventsData;

public class HouseViewEventHouseViewRemovedAIHandler : HouseViewEventAIHandler
{
	protected override void ExecuteInternal(HouseLogicContext context, EventData myEventData)
	{
		ViewEventHouseViewRemovedData viewEventHouseViewRemovedData = (ViewEventHouseViewRemovedData)myEventData;
		SkyDebug.Log($"[HouseViewEventHouseViewRemovedAIHandler].ExecuteInternal HouseView created [{viewEventHouseViewRemovedData.houseType}]");
		House house = context.Game.houseManager.GetHouse(viewEventHouseViewRemovedData.houseType);
		if (house == null)
		{
			SkyDebug.LogError($"[HouseViewEventHouseViewRemovedAIHandler].ExecuteInternal House is null [{viewEventHouseViewRemovedData.houseType}]");
			return;
		}
		HouseTemplate byId = HouseTemplate.GetById(house.houseTemplateId);
		if (byId == null)
		{
			throw new global::UnityEngine.UnityException("[HouseViewEventHouseViewRemovedAIHandler].ExecuteInternal Could not find house template: " + house.houseTemplateId);
		}
		if (byId?.unitIds != null)
		{
			for (int i = 0; i < byId.unitIds.Length; i++)
			{
				// The template id first gives an instance id, which is then resolved to a Unit; a
				// template unit not present in this house yields null and is skipped.
				long byTemplateId = house.unitsManager.GetByTemplateId(byId.unitIds[i]);
				Unit unit = house.unitsManager.Get(byTemplateId);
				if (unit != null)
				{
					// The house unit is found by the unit's template id, and its instance id tells
					// UnitExitRoom which placed unit to remove.
					HouseUnit houseUnitByTemplateId = house.GetHouseUnitByTemplateId(unit.templateId);
					context.Game.UnitExitRoom(unit, viewEventHouseViewRemovedData.houseType, houseUnitByTemplateId.instanceId);
				}
			}
		}
	}
}
