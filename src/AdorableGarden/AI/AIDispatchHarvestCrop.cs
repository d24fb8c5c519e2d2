/*
 * Moves staff units through a harvest cycle for one crop. Each unit this dispatcher holds first
 * gets a path request to a random point on a randomly chosen crop's harvest line. When that path
 * search completes, the unit flies, is handed to a connector dispatch, or walks, and then turns to
 * face the crop. Once the turn completes it gets a timed harvesting action. Init must find the
 * crop set placement on an unlocked floor before OnUpdate10FPS does anything, and it is retried
 * every tick until it does. Units whose last action completes after harvesting are passed to the
 * next dispatcher.
 */
using System.Collections.Generic;
using Miraren.AdorableGarden.Model;
using Miraren.AdorableGarden.Template;
using Miraren.AdorableGarden.View;
using Miraren.Util;
using UnityEngine;

namespace Miraren.AdorableGarden.AI
{
	public class AIDispatchHarvestCrop : AIDispatchStaff
	{
		/// <summary>
		/// Becomes true only after Init finds the crop set placement. It stays false while the
		/// floor is locked or the placement is missing, so Init runs again on the next tick.
		/// </summary>
		private bool isInit = false;

		/// <summary>
		/// The crop id also serves as the floor id in GetFloorIndex, IsFloorUnlocked and
		/// GetPlacementPoint.
		/// </summary>
		public string cropTemplateId { get; private set; }
		/// <summary>
		/// Set by Init, so GetWorkPlacement returns null until Init succeeds.
		/// </summary>
		public PlacementCropSet cropSetPlacement { get; private set; }
		/// <summary>
		/// Ids of units handed to a connector dispatch while they travel. An id is dropped when the
		/// unit comes back through AcceptUnit.
		/// </summary>
		private HashSet<long> pathingUnits = new();

		public AIDispatchHarvestCrop(string cropTemplateId, AIDispatch next) : base($"AIDispatchHarvestCrop_{cropTemplateId}", next)
		{
			this.cropTemplateId = cropTemplateId;
		}

		public override string GetWorkPlacement()
		{
			return cropSetPlacement?.placementId;
		}

		// can accept which unit, including the ones from previous Dispatch
		public override bool IsCanAccept(LogicContext context, Unit unit)
		{
			if (unit == null)
			{
				return false;
			}

			// avatar can do anything
			var unitTemplate = UnitTemplate.GetUnitById(unit.templateId);

			if (unitTemplate is AvatarUnitTemplate || unitTemplate is LegendaryStaffUnitTemplate)
			{
				return true;
			}

			// non staff can't
			var staffUnitTemplate = unitTemplate as StaffUnitTemplate;
			if (staffUnitTemplate == null)
			{
				return false;
			}

			// only if crop floor and staff floor is same
			var gContext = context as GardenLogicContext;
			var gardenTemplate = GardenTemplate.GetGardenTemplateById(gContext.Game.gardenTemplateId);
			var cropTargetFloorIndex = gardenTemplate.GetFloorIndex(cropTemplateId);
			var staffFloorId = gContext.Game.GetFloorIdByUnitId(unit.instanceId);
			var staffFloorIndex = gardenTemplate.GetFloorIndex(staffFloorId);
			if (cropTargetFloorIndex != staffFloorIndex || cropTargetFloorIndex < 0)
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Reports full only when the crop's floor index is unknown (negative) or the floor is
		/// locked. Otherwise it never limits how many units join.
		/// </summary>
		public override bool IsMaxCapacity(LogicContext context)
		{
			var gContext = context as GardenLogicContext;
			var gardenTemplate = GardenTemplate.GetGardenTemplateById(gContext.Game.gardenTemplateId);
			var cropTargetFloorIndex = gardenTemplate.GetFloorIndex(cropTemplateId);
			if (cropTargetFloorIndex < 0)
			{
				return true;
			}

			var gameGarden = gContext.Game as GardenGame;
			if (!gameGarden.IsFloorUnlocked(cropTemplateId))
			{
				return true;
			}

			return false;
		}

		public override void AcceptUnit(LogicContext context, Unit unit)
		{
			base.AcceptUnit(context, unit);
			// A unit returning from a connector is no longer in transit, so it leaves the pathing
			// set.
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
			// Returns without setting isInit, so a locked floor delays setup rather than failing
			// it.
			if (!gameGarden.IsFloorUnlocked(cropTemplateId))
			{
				return;
			}

			var gView = context.view.GetSubView<GardenSubView>().GardenView;

			var gardenTemplate = GardenTemplate.GetGardenTemplateById(gContext.Game.gardenTemplateId);

			var cropPlacementId = CropFloorDef.GetCropPlacementId();

			// Looks up the placement by the crop's floor and the shared crop placement id. A null
			// result keeps isInit false.
			var cropSetPlacement = gView.GetPlacementPoint(cropTemplateId, cropPlacementId) as PlacementCropSet;
			this.cropSetPlacement = cropSetPlacement;
			if (this.cropSetPlacement == null)
			{
				SkyDebug.LogWarning(
					$"[AIDispatchHarvestCrop].Init failed to find cropSetPlacement for garden {gContext.Game.gardenTemplateId} Crop: {cropTemplateId}"
				);
				return;
			}

			isInit = true;
		}

        /// <summary>
        /// Picks a crop index from the game's rng between 0 and the number of crops. It re-reads
        /// the placement from the view instead of using the cached field.
        /// </summary>
        private void GetRandomEligiblePlacementCrop(GardenLogicContext gContext, string cropTemplateId, out PlacementCrop tgtPlacement, out int placementIndex)
        {
            var gView = gContext.view.GetSubView<GardenSubView>().GardenView;

            string cropPlacementId = CropFloorDef.GetCropPlacementId();
            var cropSetPlacement = gView.GetPlacementPoint(cropTemplateId, cropPlacementId) as PlacementCropSet;

			int cropHarvestLength = cropSetPlacement.crops.Length;
            placementIndex = gContext.Game.rng.Range(0, cropHarvestLength);
			tgtPlacement = cropSetPlacement.crops[placementIndex];
        }

		/// <summary>
		/// Finds the crop whose harvest-line midpoint is nearest tgtPos. Crop index 1 always faces
		/// right and index 2 always faces left. For any other crop, the unit faces left when it is
		/// farther from the line's start than from its end. For example, squared distances of 1 to
		/// the start and 9 to the end return false.
		/// </summary>
		private bool GetIsFaceLeft(GardenLogicContext gContext, Vector2 tgtPos)
		{
			var gView = gContext.view.GetSubView<GardenSubView>().GardenView;

			string cropPlacementId = CropFloorDef.GetCropPlacementId();
			var cropSetPlacement = gView.GetPlacementPoint(cropTemplateId, cropPlacementId) as PlacementCropSet;

			var positionList = new List<Vector2>();
			foreach (var crop in cropSetPlacement.crops)
			{
				positionList.Add(crop.harvestLine.GetMidPosInRoomSpace());
			}

			// The strict comparison keeps the earliest crop when two midpoints are equally near.
			var targetIndex = -1;
			float minSquareDist = float.MaxValue;
			for (int i = 0; i < positionList.Count; i++)
			{
				float squareDist = (tgtPos - positionList[i]).sqrMagnitude;
				if (squareDist < minSquareDist)
				{
					targetIndex = i;
					minSquareDist = squareDist;
				}
			}

			if (targetIndex == 1)
			{
				return false;
			}

			if (targetIndex == 2)
			{
				return true;
			}

			float squareDistLeft = ((Vector2)cropSetPlacement.crops[targetIndex].harvestLine.start.GetPositionInRoomSpace() - tgtPos).sqrMagnitude;
			float squareDistRight = ((Vector2)cropSetPlacement.crops[targetIndex].harvestLine.end.GetPositionInRoomSpace() - tgtPos).sqrMagnitude;

			return squareDistLeft > squareDistRight;
		}

		/// <summary>
		/// The loop advances the index by hand so that removing a unit does not skip the one
		/// shifted into its slot.
		/// </summary>
		public override void OnUpdate10FPS(LogicContext context, float deltaTime10FPS)
		{
			Init(context);

			if (!isInit)
			{
				return;
			}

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

				// An idle unit gets a path request. The return then ends this tick, so at most one
				// idle unit starts pathing per tick.
				if (unit.ai.aiActions.Count <= 0)
				{
                    GetRandomEligiblePlacementCrop(gContext, cropTemplateId, out var pt, out var indexPlacement);
                    Vector2 tgtPos = pt.harvestLine.GetRandomPosOnLineInRoomSpace();

                    unit.ai.aiActions.Add(AIActionFactory.CreateAIActionFindPath(unit.pos, tgtPos));
					return;
				}

				// Nothing further happens until the most recently queued action has completed.
				if (unit.ai.aiActions[unit.ai.aiActions.Count - 1].isCompleted)
				{
					// A single completed action here is the path search, so the way of travelling
					// is decided now.
					if (unit.ai.aiActions.Count == 1) // super computationally cheaper?
					{
                        var aiAction = unit.ai.GetAIActionOfType(typeof(AIActionFindPath).Name) as AIActionFindPath;
						var unitTemplate = UnitTemplate.GetUnitById(unit.templateId);
					    var gardenTemplate = GardenTemplate.GetGardenTemplateById(gContext.Game.gardenTemplateId);
					    var cropTargetFloorIndex = gardenTemplate.GetFloorIndex(cropTemplateId);
					    // A unit that flies needs no walking step, only the turn toward the crop
					    // nearest its destination.
					    if (AssignToFly(context, aiAction, unit, cropTargetFloorIndex))
						{
							bool isFaceLeft = GetIsFaceLeft(gContext, aiAction.roomTo);
							unit.ai.aiActions.Add(AIActionFactory.CreateAIActionFaceDirection(isFaceLeft));
						}
						else
						{
							// The unit leaves this list and is tracked in pathingUnits until it
							// returns through AcceptUnit. Skipping index++ covers the element that
							// shifts into this slot.
							if (AssignToConnectorDispatch(context, aiAction, unit) == true)
							{
								// make sure intouch
								pathingUnits.Add(unit.instanceId);
								unitIds.RemoveAt(index);
								continue;
							}
							else
							{
								// Walks the computed path, then turns toward the crop.
								unit.ai.aiActions.Add(AIActionFactory.CreateAIActionMove(aiAction.roomFrom, aiAction.roomTo, aiAction.path));
								bool isFaceLeft = GetIsFaceLeft(gContext, aiAction.roomTo);
								unit.ai.aiActions.Add(AIActionFactory.CreateAIActionFaceDirection(isFaceLeft));
							}
						}
                    }
					else if (unit.ai.aiActions[unit.ai.aiActions.Count - 1] is AIActionFaceDirection)
					{
						// Once the turn is complete, the harvest duration is computed and queued.
						var seconds = gContext.Game.GetCropHarvestSec(cropTemplateId);
						// custom randomize
						seconds = gContext.Game.rng.Range(0.85f, 1.15f) * seconds;

						var developmentDegree = unit.GetUnitHarvestSpd();
						var idleStat = gContext.Game.idleStatsManager.GetOrAdd(IdleStatsType.HarvestSpd);
						// Divides by the unit's harvest speed times the global idle stat. For
						// example, 10 seconds with speed 2 and stat 1.25 gives 4 seconds.
						seconds = seconds / (developmentDegree * (float)(double)idleStat.GetValue());

						unit.ai.aiActions.Add(AIActionFactory.CreateAIActionHarvesting(cropTemplateId, seconds));
					}
					else
					{
						// handed over to next dispatcher when uHandled
						this.unitIds.RemoveAt(index);
						// The unit is removed first so it is never held by both dispatchers.
						base.nextDispatcher.AcceptUnit(context, unit);
						continue;
					}
				}

				// Reached only when the unit stays in this list.
				index++;
			}
		}
	}
}
