/*
 * Sends units carrying a crop to one table's serve placement and queues a serve action for the
 * guest held by that seat's eat dispatch. Init looks up the serve placement once on the lounge
 * floor and throws if it is absent. IsMaxCapacity opens this dispatch only when a guest at the
 * table is ready to eat and no unit is already assigned or in transit. A serve placement that is a
 * line never reports full. Units whose final action completes are passed to the next dispatcher.
 */
using System.Collections.Generic;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
	public class AIDispatchServeCrop : AIDispatchStaff
	{
		/// <summary>
		/// Set before the lookup, so the lookup is attempted only once.
		/// </summary>
		private bool isInit = false;

		public string seatPlacementId { get; private set; }
		public string servePlacementId { get; private set; }
		/// <summary>
		/// Set by Init. It may be a line, which gives random target points, or a single point.
		/// </summary>
		public PlacementPt servePlacement { get; private set; }
		/// <summary>
		/// Counted by IsMaxCapacity, so a unit travelling through a connector still occupies the
		/// table.
		/// </summary>
		private HashSet<long> pathingUnits = new();

		/// <summary>
		/// The seat id links this dispatch to the table's eat dispatch, and the serve id names
		/// where the unit stands.
		/// </summary>
		public AIDispatchServeCrop(string dispatchId, TableIds tableIds, AIDispatch next) : base(dispatchId, next)
		{
			seatPlacementId = tableIds.seatPlacementId;
			servePlacementId = tableIds.servePlacementId;
		}

		public override string GetWorkPlacement()
		{
			// used for reserving slot for "path finding"
			return servePlacementId;
		}

		// can accept which unit, including the ones from previous Dispatch
		public override bool IsCanAccept(LogicContext context, Unit unit)
		{
			// capability to carry idk, no need now as it was previously cropTemplate
			// action must be same as unit.unitState.
			return unit != null && unit.unitState is UnitStateCarryCrop;
		}

		/// <summary>
		/// With a ready guest and both unitIds and pathingUnits empty, this returns false. Any
		/// single assigned or travelling unit makes it true.
		/// </summary>
		public override bool IsMaxCapacity(LogicContext context)
		{
			var gContext = context as GardenLogicContext;
			var gardenTemplate = GardenTemplate.GetGardenTemplateById(gContext.Game.gardenTemplateId);

			if (servePlacement is PlacementLine)
			{
				return false;
			}

			var aiDispatchCore = gContext.Ai.aiDispatchCore as AIDispatchCoreGarden;
			// With no eat dispatch for this seat there is nobody to serve, so the dispatch counts
			// as full.
			var aiDispatchEatAtTable = aiDispatchCore.GetEatAtTableDispatchBySeatPlacementId(seatPlacementId);
			if (aiDispatchEatAtTable == null)
			{
				return true;
			}

			if (!aiDispatchEatAtTable.IsGuestReadyToEat(context))
			{
				return true;
			}

			if (pathingUnits.Count > 0)
			{
				return true;
			}

			if (unitIds.Count > 0)
			{
				return true;
			}

			return false;
		}

		public override void AcceptUnit(LogicContext context, Unit unit)
		{
			base.AcceptUnit(context, unit);
			// A unit back from a connector stops counting as in transit, which lets IsMaxCapacity
			// see it through unitIds instead.
			if (pathingUnits.Contains(unit.instanceId))
			{
				pathingUnits.Remove(unit.instanceId);
			}
		}

		private void Init(LogicContext context)
		{
			if (isInit)
			{
				return;
			}
			isInit = true;

			var gView = context.view.GetSubView<GardenSubView>().GardenView;

			// The serve placement is always looked up on the fixed lounge floor id, not on a crop
			// floor.
			servePlacement = gView.GetPlacementPoint("LoungeFloorDef", servePlacementId);
			if (servePlacement == null)
			{
				throw new UnityException("[AIDispatchTakeOrder].Init failed to find placementTable from: " + servePlacementId);
			}
		}

		public override void OnUpdate10FPS(LogicContext context, float deltaTime10FPS)
		{
			Init(context);

			var gContext = context as GardenLogicContext;

			int index = 0;
			while (index < this.unitIds.Count)
			{
				long unitId = this.unitIds[index];
				var unit = context.game.GetUnit(unitId);
				if (unit == null)
				{
					this.unitIds.RemoveAt(index);
					continue;
				}

				// An idle unit targets a random point if the serve placement is a line, otherwise
				// the point itself. The return ends this tick after one path request.
				if (unit.ai.aiActions.Count <= 0)
				{
					Vector2 tgtPos = Vector2.zero;
					if (servePlacement as PlacementLine != null)
					{
						tgtPos = (servePlacement as PlacementLine).GetRandomPosOnLineInRoomSpace();
					}
					else
					{
						tgtPos = servePlacement.GetPositionInRoomSpace();
					}

					unit.ai.aiActions.Add(AIActionFactory.CreateAIActionFindPath(unit.pos, tgtPos));

					return;
				}

				if (unit.ai.aiActions[unit.ai.aiActions.Count - 1].isCompleted)
				{
					if (unit.ai.aiActions.Count == 1) // super computationally cheaper?
					{
						var aiAction = unit.ai.GetAIActionOfType(typeof(AIActionFindPath).Name) as AIActionFindPath;

						// Flying passes floor index 0.
						if (AssignToFly(context, aiAction, unit, 0))
						{
							var eatDispatch = (gContext.Ai.aiDispatchCore as AIDispatchCoreGarden).GetEatAtTableDispatchBySeatPlacementId(seatPlacementId);
							// Targets the first unit of the seat's eat dispatch, so that dispatch
							// must exist and hold a unit. The continue skips index++, so the same
							// unit is checked again on this pass.
							unit.ai.aiActions.Add(AIActionFactory.CreateAIActionServeOrder(eatDispatch.unitIds[0]));
							continue;
						}
						else
						{
							// The unit is removed and tracked as pathing until AcceptUnit brings
							// it back. No index++ is needed because of the removal.
							if (AssignToConnectorDispatch(context, aiAction, unit) == true)
							{
								// make sure intouch
								pathingUnits.Add(unit.instanceId);
								unitIds.RemoveAt(index);
								continue;
							}
							else
							{
								// Walks the path, then serves the same seated unit as the flying
								// branch.
								unit.ai.aiActions.Add(AIActionFactory.CreateAIActionMove(aiAction.roomFrom, aiAction.roomTo, aiAction.path));
								var eatDispatch = (gContext.Ai.aiDispatchCore as AIDispatchCoreGarden).GetEatAtTableDispatchBySeatPlacementId(seatPlacementId);
								unit.ai.aiActions.Add(AIActionFactory.CreateAIActionServeOrder(eatDispatch.unitIds[0]));
							}
						}
					}
					else
					{
						// handed over to next dispatcher when uHandled
						this.unitIds.RemoveAt(index);
						base.nextDispatcher.AcceptUnit(context, unit);
						continue;
					}
				}

				index++;
			}
		}
	}
}
