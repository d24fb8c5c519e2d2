/*
 * Serves a carried crop to a guest and turns its value into coins in a one-shot update. If the
 * guest is waiting for crops, one matching order is reduced by one. The crop's value, scaled by
 * the UIC idle stat, either goes into the lounge item box or, when that box is at capacity, is
 * spilled through the overflow drop. The unit's state is cleared and the action completes even
 * when the guest is gone or the unit carries nothing.
 */
using UnityEngine;
using Pathfinding.Util;
using Pathfinding;

using Miraren.AdorableGarden;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.View;
using Miraren.AdorableGarden.AI;

using Miraren.AdorableGarden.Loot;
using Miraren.Util;
using Miraren.Numeric;

namespace Miraren.AdorableGarden.AI
{
	public class AIActionServeOrder : AIAction
	{
		public long targetGuestInstanceId;
		public AIActionServeOrder(long targetGuestInstanceId, long instanceId) : base(instanceId)
		{
			this.targetGuestInstanceId = targetGuestInstanceId;
		}

		public override void OnUpdate(LogicContext context, float deltaTime, Unit unit)
		{

			// Throws if the context is not a GardenLogicContext.
			GardenLogicContext gardenLogicContext = (GardenLogicContext)context;
			Unit targetGuest = gardenLogicContext.Game.GetUnit(targetGuestInstanceId);
			if (targetGuest != null)
			{
				if (unit.unitState is UnitStateCarryCrop)
				{
					UnitStateCarryCrop carryCropState = (UnitStateCarryCrop)unit.unitState;

					if (targetGuest.unitState is UnitStateWaitForCrop)
					{
						UnitStateWaitForCrop waitForCropState = (UnitStateWaitForCrop)targetGuest.unitState;


						// Only the first order with this crop and units left is reduced; for
						// example, orders [A:0, A:2] serving A become [A:0, A:1].
						for (int i = 0; i < waitForCropState.orders.Count; i++)
						{
							if (waitForCropState.orders[i].cropTemplateId == carryCropState.cropTemplateId && waitForCropState.orders[i].countLeft > 0)
							{
								waitForCropState.orders[i].countLeft--;
								break;
							}
						}

						// The same state object, already changed in place, is set back on the
						// guest.
						targetGuest.SetUnitState(waitForCropState);
					}


					// Drop UIC coins at Mama Bear's feet
					string itemBoxFloorId = "LoungeFloorDef";
					GardenView gardenView = gardenLogicContext.View.GetSubView<GardenSubView>().GardenView;
					IdleStat idleStatModifier = gardenLogicContext.Game.idleStatsManager.GetOrAdd(IdleStatsType.UIC);

					LootChest finalUICCoinDrop = new LootChest(carryCropState.value);
					// The drop value is the crop value times the UIC stat, passed through
					// RoundBelow1K.
					finalUICCoinDrop.dropCount = IdleNumUtil.RoundBelow1K(finalUICCoinDrop.dropCount * idleStatModifier.GetValue());
					Floor cropFloor = gardenLogicContext.Game.floorManager.GetFloor(itemBoxFloorId);
					ItemBox uiCoinItemBox = cropFloor.itemBoxManager.GetOrAddItemBox("MamaBearItemBox");
					int uiCoinItemBoxCap = gardenLogicContext.Game.GetItemBoxCapacity("MamaBearItemBox");
					Vector2 uicDropPos = (Vector2)gardenView.GetFloorView(itemBoxFloorId)
						.GetPlacementPoint(LoungeFloorDef.GetMamaBearCoinSourcePlacementId()).GetPositionInWorldSpace();

                    // A full box sends 75% of the scaled value to overflow, so a value of 100
                    // becomes 75, and the full amount is also passed along.
                    if (uiCoinItemBox.numItems >= uiCoinItemBoxCap)
					{
						LootChest coinsRemaining = new LootChest(finalUICCoinDrop);
						coinsRemaining.dropCount = IdleNumUtil.RoundBelow1K(coinsRemaining.dropCount * new IdleNum(0.75));
						Vector2 coinConsumePos = (gardenView.GetPlacementPoint(cropFloor.floorId,
							LoungeFloorDef.GetOverflowCoinPlacementId()) as PlacementRect).GetRandomPosInRoomPos();

						gardenLogicContext.Game.DropItemBoxOverflow("GoldItemTemplate",
							itemBoxFloorId, uicDropPos,
							coinConsumePos,
							 coinsRemaining,
							finalUICCoinDrop);
					}
					else
					{
						// Otherwise the box gains one item and the full scaled value at the coin
						// source point.
						gardenLogicContext.Game.UpdateItemBox(
							"LoungeFloorDef",
							"MamaBearItemBox",
							uiCoinItemBox.numItems + 1,
							uiCoinItemBox.totalItemValue + finalUICCoinDrop.dropCount,
							uicDropPos);
					}
				}
			}


			unit.SetUnitState(null);
			isCompleted = true;
		}
	}
}
