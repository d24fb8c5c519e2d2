/*
 * Sends units carrying a crop to a stop point near one crop floor's tip pile, turns them toward
 * the pile and queues a serve-tip-pile action. Init runs each tick until the floor is unlocked and
 * the tip placement is found, and nothing happens before that. IsMaxCapacity always returns false,
 * and every idle unit gets a path request in the same tick. Units whose last action completes are
 * passed to the next dispatcher.
 */
using System.Collections.Generic;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.AdorableGarden.Model;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
	public class AIDispatchServeTipPile : AIDispatchStaff
	{
		private bool isInit;
		/// <summary>
		/// Distance in room space from the tip pile's centre to where a unit stops.
		/// </summary>
		private const float STOP_RADIUS = 0.35f;
		/// <summary>
		/// Maximum random rotation in degrees on either side of the unit's approach direction.
		/// </summary>
		private const float STOP_ANGLE_JITTER = 30f;

		public string cropTemplateId { get; private set; }
		public PlacementPt tipPlacement { get; private set; }
		/// <summary>
		/// Filled when a unit goes to a connector and cleared in AcceptUnit. IsMaxCapacity does not
		/// read it here.
		/// </summary>
		private HashSet<long> pathingUnits = new();

		public AIDispatchServeTipPile(string cropTemplateId, AIDispatch next)
			: base($"AIDispatchServeTipPile_{cropTemplateId}", next)
		{
			this.cropTemplateId = cropTemplateId;
		}

		public override string GetWorkPlacement()
		{
			return tipPlacement?.placementId;
		}

		public override bool IsCanAccept(LogicContext context, Unit unit)
		{
			return unit != null && unit.unitState is UnitStateCarryCrop;
		}

		public override bool IsMaxCapacity(LogicContext context)
		{
			return false;
		}

		public override void AcceptUnit(LogicContext context, Unit unit)
		{
			base.AcceptUnit(context, unit);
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

			var gContext = context as GardenLogicContext;
			var gameGarden = gContext.Game as GardenGame;
			// A locked floor leaves isInit false, so setup is retried on later ticks.
			if (!gameGarden.IsFloorUnlocked(cropTemplateId))
			{
				return;
			}

			var gView = context.view.GetSubView<GardenSubView>().GardenView;
			tipPlacement = gView.GetPlacementPoint(cropTemplateId, CropFloorDef.GetCropTipPlacementId());
			if (tipPlacement == null)
			{
				SkyDebug.LogWarning(
					$"[AIDispatchServeTipPile].Init failed to find tip placement for garden {gContext.Game.gardenTemplateId} Crop: {cropTemplateId}"
				);
				return;
			}

			isInit = true;
		}

		/// <summary>
		/// Takes the direction from the pile to the unit, rotates it by up to 30 degrees either
		/// way, and scales it to 0.35. For example, a unit at (2,0) with the pile at the origin and
		/// a 30-degree jitter stops at about (0.303, 0.175).
		/// </summary>
		private Vector2 GetStopPosAroundTipPile(GardenLogicContext gContext, Unit unit)
		{
			Vector2 sample = tipPlacement.GetPositionInRoomSpace();
			Vector2 fromTip = unit.pos - sample;
			// A unit standing on the pile gets a leftward direction, so the angle is still
			// defined.
			if (fromTip.sqrMagnitude < 0.0001f)
			{
				fromTip = Vector2.left;
			}
			float jitter = gContext.Game.rng.Range(-STOP_ANGLE_JITTER, STOP_ANGLE_JITTER) * Mathf.Deg2Rad;
			float baseAng = Mathf.Atan2(fromTip.y, fromTip.x);
			float angle = baseAng + jitter;
			Vector2 offset = new Vector2(Mathf.Cos(angle), Mathf.Sin(angle)) * STOP_RADIUS;
			return sample + offset;
		}

		public override void OnUpdate10FPS(LogicContext context, float deltaTime10FPS)
		{
			Init(context);
			if (!isInit)
			{
				return;
			}

			var gContext = context as GardenLogicContext;

			int index = 0;
			while (index < unitIds.Count)
			{
				long unitId = unitIds[index];
				var unit = context.game.GetUnit(unitId);
				if (unit == null)
				{
					unitIds.RemoveAt(index);
					continue;
				}

				if (unit.ai.aiActions.Count <= 0)
				{
					// Advancing and continuing lets every idle unit receive a path in the same
					// tick.
					Vector2 stopPos = GetStopPosAroundTipPile(gContext, unit);
					unit.ai.aiActions.Add(AIActionFactory.CreateAIActionFindPath(unit.pos, stopPos));
					index++;
					continue;
				}

				if (unit.ai.aiActions[unit.ai.aiActions.Count - 1].isCompleted)
				{
					if (unit.ai.aiActions.Count == 1)
					{
						var aiAction = unit.ai.GetAIActionOfType(typeof(AIActionFindPath).Name) as AIActionFindPath;
						var gardenTemplate = GardenTemplate.GetGardenTemplateById(gContext.Game.gardenTemplateId);
						var cropTargetFloorIndex = gardenTemplate.GetFloorIndex(cropTemplateId);
						// Faces left when the pile lies to the left of the arrival point. The
						// value is computed before the travel choice so both branches share it.
						bool isFaceLeft = tipPlacement.GetPositionInRoomSpace().x < aiAction.roomTo.x;

						if (AssignToFly(context, aiAction, unit, cropTargetFloorIndex))
						{
							unit.ai.aiActions.Add(AIActionFactory.CreateAIActionFaceDirection(isFaceLeft));
							unit.ai.aiActions.Add(AIActionFactory.CreateAIActionServeTipPile(cropTemplateId));
						}
						else
						{
							// The unit leaves this list while it travels and comes back through
							// AcceptUnit.
							if (AssignToConnectorDispatch(context, aiAction, unit) == true)
							{
								pathingUnits.Add(unit.instanceId);
								unitIds.RemoveAt(index);
								continue;
							}

							unit.ai.aiActions.Add(AIActionFactory.CreateAIActionMove(aiAction.roomFrom, aiAction.roomTo, aiAction.path));
							unit.ai.aiActions.Add(AIActionFactory.CreateAIActionFaceDirection(isFaceLeft));
							unit.ai.aiActions.Add(AIActionFactory.CreateAIActionServeTipPile(cropTemplateId));
						}
					}
					else
					{
						// The unit is removed before the handoff so only the next dispatcher holds
						// it.
						unitIds.RemoveAt(index);
						base.nextDispatcher.AcceptUnit(context, unit);
						continue;
					}
				}

				index++;
			}
		}
	}
}
