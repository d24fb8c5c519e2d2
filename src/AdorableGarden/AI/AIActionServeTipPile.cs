/*
 * Turns a carried crop's value, scaled by the UIC idle stat, into tip coins on that crop's floor
 * item box, then clears the unit's state and completes in a single update. The crop template id
 * also serves as the floor id for the floor lookup, the floor view and the item box update.
 */
using UnityEngine;
using Pathfinding.Util;
using Pathfinding;

using Miraren.AdorableGarden;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.AdorableGarden.AI;

using Miraren.Util;
using Miraren.Numeric;

namespace Miraren.AdorableGarden.AI
{
	public class AIActionServeTipPile : AIAction
	{
		private const int MAX_TIP_COIN_COUNT = 10;
		public string cropTemplateId;
		public AIActionServeTipPile(string cropTemplateId, long instanceId) : base(instanceId)
		{
			this.cropTemplateId = cropTemplateId;
		}

		public override void OnUpdate(LogicContext context, float deltaTime, Unit unit)
		{

			GardenLogicContext gardenLogicContext = (GardenLogicContext)context;

			if (unit.unitState is UnitStateCarryCrop)
            {
				UnitStateCarryCrop carryCropState = (UnitStateCarryCrop)unit.unitState;

				// Drop UIC coins at Tip Pile feet
				IdleStat idleStatModifier = gardenLogicContext.Game.idleStatsManager.GetOrAdd(IdleStatsType.UIC);
				// The value is rounded through RoundBelow1K after scaling.
				IdleNum uicValue = IdleNumUtil.RoundBelow1K(carryCropState.value.dropCount * idleStatModifier.GetValue());
				Floor cropFloor = gardenLogicContext.Game.floorManager.GetFloor(cropTemplateId);
				GardenView gameView = gardenLogicContext.View.GetSubView<GardenSubView>().GardenView;
				var gardenTemplate = GardenTemplate.GetGardenTemplateById(gardenLogicContext.Game.gardenTemplateId);
				CropFloorDef floorDef = gardenTemplate.GetFloorDefById(cropFloor.floorId) as CropFloorDef;
				ItemBox itemBox = cropFloor.itemBoxManager.GetOrAddItemBox(floorDef.GetItemBoxId());

				Vector2 uicDropPos = (Vector2)gameView.GetFloorView(cropTemplateId)
							.GetPlacementPoint(CropFloorDef.GetCropTipSourcePlacementId()).GetPositionInWorldSpace();


				// The item count caps at MAX_TIP_COIN_COUNT while the value keeps adding up; a box
				// at 10 items with value V becomes 10 items with V plus uicValue.
				gardenLogicContext.Game.UpdateItemBox(
					cropTemplateId,
					floorDef.GetItemBoxId(),
                    Mathf.Min(itemBox.numItems + 1, MAX_TIP_COIN_COUNT),
					itemBox.totalItemValue + uicValue,
					uicDropPos);

				
			}

			// Completes in the same update even when the unit was not carrying a crop.
			unit.SetUnitState(null);
			isCompleted = true;
		}
	}
}
