/*
 * Routes guest units toward the lounge floor exit and hands them on. The exit placement is cached
 * on the first update. A unit with no actions gets a path-find to the exit. Once that lone action
 * completes, the unit goes to the connector dispatch, which records it in pathingUnits, or
 * otherwise gets a move along the found path. A completed move takes the unit off its floor and
 * transfers it to the yard, and any other completed last action passes it to the next dispatcher.
 */
using System.Collections.Generic;
using Miraren.AdorableGarden.View;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;

namespace Miraren.AdorableGarden.AI
{
	public class AIDispatchTransferToYard : AIDispatchGarden
	{
		public PlacementPt exitPlacement { get; private set; }

		private bool isInit;

		private HashSet<long> pathingUnits = new HashSet<long>();

		public AIDispatchTransferToYard(AIDispatch next) : base("AIDispatchTransferToYard", next) { }

		public override bool IsCanAccept(LogicContext context, Unit unit)
		{
			if (unit == null)
			{
				return false;
			}
			return UnitTemplate.GetUnitById(unit.templateId) is GuestUnitTemplate;
		}

		public override bool IsMaxCapacity(LogicContext context)
		{
			return false;
		}

		/// <summary>
		/// Re-accepting a unit clears its earlier connector handoff mark.
		/// </summary>
		public override void AcceptUnit(LogicContext context, Unit unit)
		{
			base.AcceptUnit(context, unit);

			if (this.pathingUnits.Contains(unit.instanceId))
			{
				this.pathingUnits.Remove(unit.instanceId);
			}
		}

		private void Init(LogicContext context)
		{
			if (this.isInit)
			{
				return;
			}

			GardenView locView = context.view.GetSubView<GardenSubView>().GardenView;
			this.exitPlacement = locView.GetPlacementPoint("LoungeFloorDef", LoungeFloorDef.GetExitPlacementId());

			this.isInit = true;
		}

		public override void OnUpdate10FPS(LogicContext context, float deltaTime10FPS)
		{
			this.Init(context);

			if (!this.isInit)
			{
				return;
			}

			GardenLogicContext locGarden = context as GardenLogicContext;

			// Update all units
			int updateUnitIndex = 0;
			while (updateUnitIndex < unitIds.Count)
			{
				long unitId = this.unitIds[updateUnitIndex];

				Unit unit = context.game.GetUnit(unitId); // Unit Id is not 100% consistent - should be same as instance Id

				if (unit == null)
				{
					this.unitIds.RemoveAt(updateUnitIndex);
					continue;
				}

				if (unit.ai.aiActions.Count <= 0)
				{
					unit.ai.aiActions.Add(AIActionFactory.CreateAIActionFindPath(unit.pos, (UnityEngine.Vector2)this.exitPlacement.GetPositionInRoomSpace()));
					// Returns from the whole update, so units after this one are not processed
					// until the next tick.
					return;
				}
				// if the last action has completed
				else if(unit.ai.aiActions[unit.ai.aiActions.Count-1].isCompleted)
				{
					// A single completed action can only be the path-find queued above.
					if(unit.ai.aiActions.Count == 1)
					{
						AIActionFindPath aiActionFindPath = unit.ai.GetAIActionOfType(typeof(AIActionFindPath).Name) as AIActionFindPath;
						bool wasAcceptByCoreDispatch = this.AssignToConnectorDispatch(context, aiActionFindPath, unit);
						if (wasAcceptByCoreDispatch)
						{
							this.pathingUnits.Add(unit.instanceId);
							this.unitIds.RemoveAt(updateUnitIndex);
							continue;
						}
						else
						{
							unit.ai.aiActions.Add(AIActionFactory.CreateAIActionMove(aiActionFindPath.roomFrom, aiActionFindPath.roomTo, aiActionFindPath.path));
						}
					}
					else if(unit.ai.aiActions[unit.ai.aiActions.Count-1] is AIActionMove)
					{
						// The unit leaves its floor and is dropped from this list before the yard
						// transfer takes it.
						string floorId = locGarden.Game.GetFloorIdByUnitId(unit.instanceId);
						locGarden.Game.floorManager.GetFloor(floorId).UnitExitFloor(unit);
						unitIds.RemoveAt(updateUnitIndex);
						locGarden.Ai.TransferToYard(unit);
						continue;
					}
					else
					{
						// Any other completed last action sends the unit on down the dispatcher
						// chain.
						unitIds.RemoveAt(updateUnitIndex);
						nextDispatcher.AcceptUnit(context, unit);
						continue;
					}
				}

				updateUnitIndex++;
			}
		}
	}
}
